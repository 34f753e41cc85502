// Stand-in for the Facebook sign-in and social service: connecting logs in at once; invites, score
// posts and shares are printed and kept, and nothing leaves this machine.
using UnityEngine;

public class FacebookManager : Singleton<FacebookManager> {

	public bool loggedIn;
	public int invites;
	public int postedScore = -1;
	public int shares;

	public void OnInit() {
		Debug.Log ("FacebookManager: started");
	}

	public void OnConnectFacebook() {
		loggedIn = true;
		Debug.Log ("FacebookManager: logged in");
	}

	public bool IsLoggedIn() {
		return loggedIn;
	}

	public void InviteFriendPopup() {
		invites++;
		Debug.Log ("FacebookManager: invite popup");
	}

	public void PostScore(int score) {
		postedScore = score;
		Debug.Log ("FacebookManager: posted score " + score);
	}

	public void FBShare() {
		shares++;
		Debug.Log ("FacebookManager: shared");
	}
}
