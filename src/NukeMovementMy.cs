/*
 * Steers a nuke toward target and detonates it once, when it comes within 10 units. On detonation,
 * a local nuke damages the enemy castle and any other nuke damages the player's castle. The change
 * is synced or displayed, and a nuke kill is credited. In multiplayer, a nuke not owned by this
 * client only explodes visually.
 */
using UnityEngine;

public class NukeMovementMy : MonoBehaviour {
    
    public float damage = 5f;
    public float speed = 1000; 			 //The speed the rocket will fly at.
    public float rotateSpeed = 10;
    public Transform target; 		     //The enemy's target
    PhotonView phoView; 	     	     //Photon view of myself
    
    public float distance;
    float time;

    public GameObject explosionPrefab;
    public bool myNuke;
    bool blewNuke;

	void Start () {
        // Overrides the inspector speed: the nuke moves 20% of the screen width per second.
        speed = Screen.width * 0.2f;
	}
	
	void Update () {
        if (target) {
            // rotateSpeed grows every frame, so the turn toward the target tightens the longer it
            // flies.
            rotateSpeed += Time.deltaTime;
            Vector3 vectorToTarget = target.position - transform.position;
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            angle -= 90; //since my sprite is facing upwards, i subtract 90 degree from the calculated angle
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            q.x = 0;
            q.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * rotateSpeed);
            transform.Translate(Vector2.up * Time.deltaTime * speed);

            
            distance = Vector2.Distance(transform.position, target.position);
            // blewNuke makes sure NukeCastle runs only once, even though Destroy takes effect at
            // the end of the frame.
            if (distance <= 10 && blewNuke == false) {
                blewNuke = true;
                NukeCastle();
            }
        }
    }

    void NukeCastle() {
        // Only the owner's client applies damage in multiplayer; the RPC below then syncs the
        // health values.
        if (GameInformation.information.multiPlayer == true && myNuke == false) {
            BlowNuke();
            return;
        }
        // Captured before damage so the kill credit is given only by the hit that takes the enemy
        // castle from above zero to zero or below.
        bool enemyWasAlive = false;
        if (GameInformation.information.enemCastleHealth > 0)
            enemyWasAlive = true;

        if (myNuke)
            GameInformation.information.enemCastleHealth -= damage;
        else
            GameInformation.information.castleHealth -= damage;

        // 1 marks damage dealt to the enemy castle and 0 damage to the player's own castle, as
        // passed to ShowCastleDamage.
        int myenem = 0;
        if (myNuke)
            myenem = 1;

        if (GameInformation.information.multiPlayer) {
			CastleHealth.info.gameObject.GetComponent<PhotonView>().RPC ("SyncCastleHealth", PhotonTargets.All, 
			    GameInformation.information.castleHealth,
			    GameInformation.information.enemCastleHealth, PhotonNetwork.player.NickName);
        }
        else {
            CastleHealth.info.ShowCastleDamage(damage, myenem);
        }

        if (enemyWasAlive && GameInformation.information.enemCastleHealth <= 0) {
            ScoreManagerMy.info.DefeatedEnemyWithNuke();
        }
        BlowNuke();
    }

    /// <summary>
    /// The explosion is visual only: damage is switched off and set to 0, it is scaled 5×, and its
    /// sound gets a random pitch between 0.2 and 0.4.
    /// </summary>
    public void BlowNuke() {
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        explosion.transform.SetParent(SpawnManager.info.transform);
        explosion.GetComponent<ExplosionMy>().doDamage = false;
        explosion.GetComponent<ExplosionMy>().explosionDamage = 0f;
        explosion.transform.localScale = new Vector3(5f, 5f, 1f);
        float pitch = Random.Range(0.2f, 0.4f);
        explosion.GetComponent<AudioSource>().pitch = pitch;
        Destroy(this.gameObject);
    }

}
