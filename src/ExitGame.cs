/*
 * Quits the application on each physics step while enabled.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
	public GameObject exitGame;

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		Application.Quit();
	}
}
