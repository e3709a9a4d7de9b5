/*
 * Static wrapper over the Facebook Unity SDK for init, login, friend invites and app links. Init
 * must run first, because it creates the private instance whose callbacks LoginIn and
 * InviteFriends use. Each of those two stores the caller's OnResult in curResult, replacing any
 * earlier one, and HandleResult reports the SDK outcome through it.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookUtil {

	private static FacebookUtil instance;

	public delegate void OnResult (bool isSuc, string msg = "");
	private OnResult curResult;

	public static string appLinkUrl = string.Empty;

	private FacebookUtil () {
	}

	public static void Init () {
		if (instance == null) {
			instance = new FacebookUtil ();
		}

		FB.Init (instance.OnInitComplete, instance.OnHideUnity);
	}

	public static void LoginIn (OnResult handleResult) {
		// Logs out first, so every login goes through the permission request again.
		FB.LogOut ();
		instance.curResult = handleResult;

		var perms = new List<string> () { "public_profile", "email", "user_friends" };
		FB.LogInWithReadPermissions (perms, instance.HandleResult);
	}

	public static void GetAppLink() {
		// appLinkUrl stays empty until this callback runs.
		FB.GetAppLink ((IAppLinkResult result) => {
			Debug.Log (result.RawResult);
			Debug.Log ("Ref: " + result.Ref);
			Debug.Log ("TargetUrl: " + result.TargetUrl);
			Debug.Log ("Url: " + result.Url);
			appLinkUrl = result.Url;
		});
	}

	public static void LogOut () {
		FB.LogOut ();
	}

	public static void InviteFriends (OnResult handleResult) {
		instance.curResult = handleResult;
		string message = "Challenge me in this funny word game";

		FacebookDelegate<IAppRequestResult> callback = instance.HandleResult;

		FB.AppRequest (message, null, null, null, null, string.Empty, string.Empty, callback);
	}

	public static AccessToken GetCurAccessToken () {
		return AccessToken.CurrentAccessToken;
	}

	public static bool IsLogin () {
		return FB.IsLoggedIn;
	}

	private void HandleResult (IResult result) {
		// The checks run in order: null, then error, then cancelled. After that, a non-empty
		// RawResult counts as success and anything else as failure. The null branch returns before
		// curResult is cleared.
		if (result == null) {
			curResult (false);
			Debug.Log ("result null");
			return;
		} else if (!string.IsNullOrEmpty (result.Error)) {
			curResult (false, result.Error);
			Debug.Log ("Error -" + result.Error);

		} else if (result.Cancelled) {
			curResult (false, result.RawResult);
			Debug.Log ("Cancelled -" + result.RawResult);
		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			curResult (true, result.RawResult);
			Debug.Log ("Success -" + result.RawResult);
		} else {
			curResult (false);
			Debug.Log ("result false");
		}
		curResult = null;
	}

	private void OnInitComplete () {
	}

	private void OnHideUnity (bool isGameShown) {
	}

}
