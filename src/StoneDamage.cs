/*
 * Handles clicks on one bonus-game stone. Each click lowers its health and swaps the crack images,
 * and on breaking it reports its stoneNR through GameInformation.newstone before removing itself
 * two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class StoneDamage : MonoBehaviour
{

	public float health;
	public float damage;
	public int stoneNR;
	public GameObject image;
	public GameObject image1;
	public GameObject image2;
	public GameObject image3;

	void Start()
	{

	}

	void FixedUpdate()
	{
		
	}

	public void TakeDamage()
	{
		// Once the shared bonus timer falls below 0.05, a click only disables the button.
		if (GameInformation.information.bonusgametimer >= 0.05f) {
			if (health >= 1) {  
				health -= damage;
				// The images follow the remaining health: 100 or more shows image1, and from 50 to
				// below 100 shows image2. Below 50 the current image stays. With 150 health and 25
				// damage, the stone breaks on the sixth click.
				if (health >= 100) {
					image.SetActive (false);
					image1.SetActive (true);
					image2.SetActive (false);
					image3.SetActive (false);
				} else if (health >= 50) {
					image.SetActive (false);
					image1.SetActive (false);
					image2.SetActive (true);
					image3.SetActive (false);
				}
				gameObject.GetComponent<AudioSource> ().Play ();
			}
			if (health <= 1) {
				image.SetActive (false);
				image1.SetActive (false);
				image2.SetActive (false);
				image3.SetActive (true);
				GameInformation.information.newstone = stoneNR;
				StartCoroutine ("WaitaLittle");
				gameObject.GetComponent<Button> ().interactable = false;
			}	
		} else {
			gameObject.GetComponent<Button> ().interactable = false;

		}
	}

	IEnumerator WaitaLittle()
	{

		yield return new WaitForSeconds (2f);
		StopCoroutine ("WaitaLittle");
		Destroy(this.gameObject);
	}

}
