// Stand-in for the play-services sign-in plug-in: there is no service to sign in to, so a
// connection request is answered at once with PlayerConnectd on the same object.
using UnityEngine;

public class PlayServiceConnection : MonoBehaviour {

	void ConnectToPlaySertivce() {
		Debug.Log("Sign-in stand-in: connected");
		gameObject.SendMessage("PlayerConnectd", SendMessageOptions.DontRequireReceiver);
	}
}
