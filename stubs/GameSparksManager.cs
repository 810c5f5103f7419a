// Stand-in for the backend and Facebook sign-in service: no account service is reachable, so nothing is linked.
using UnityEngine;

public class GameSparksManager
{
	public static GameSparksManager Instance { get; } = new GameSparksManager();

	Sprite picture;

	// A blank picture: no profile picture can be fetched.
	public Sprite GetMyFBPicture() => picture ?? (picture = new Sprite { name = "fb0000" });

	public void LinkAccount() => Debug.Log("LinkAccount: no account service is reachable.");
}
