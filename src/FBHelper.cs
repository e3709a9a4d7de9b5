/*
 * Wraps the Facebook Unity SDK behind static calls. Init must run first, because it creates the
 * single instance that the other calls dereference. Login and invite each store one caller
 * callback and send the SDK result through HandleResult. HandleResult turns that result into a
 * success flag plus message, then clears the callback. GetAppLink fills a static URL field
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBHelper
{
    private static FBHelper instance;
    /// <summary>
    /// Holds one pending callback. Starting a second login or invite before the first returns
    /// replaces it, so only the later caller is notified.
    /// </summary>
    private OnResult curResult;
    /// <summary>
    /// Stays empty until the GetAppLink callback sets it.
    /// </summary>
    public static string appLinkUrl = string.Empty;
    private FBHelper()
    {
    }

    public static void Init()
    {
        if (instance == null)
        {
            instance = new FBHelper();
        }
        // Runs even when the instance already exists, so repeated Init calls invoke FB.Init again.
        FB.Init(instance.OnInitComplete, instance.OnHideUnity, null);
    }

    public static void LoginIn(OnResult handleResult)
    {
        // Logs out first so each login starts from a fresh session.
        FB.LogOut();

        instance.curResult = handleResult;
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, instance.HandleResult);
    }

    public static void GetAppLink()
    {
        FB.GetAppLink(delegate(IAppLinkResult result)
        {
            Debug.Log(result.RawResult);
            Debug.Log("Ref: " + result.Ref);
            Debug.Log("TargetUrl: " + result.TargetUrl);
            Debug.Log("Url: " + result.Url);

			appLinkUrl=result.Url;
        });
    }


    public static void LogOut()
    {
        FB.LogOut();
    }

    public static void InviteFriends(OnResult handleResult)
    {
        instance.curResult = handleResult;

        string message = "Challenge me in this funny word game";
        FacebookDelegate<IAppRequestResult> handleFunc = instance.HandleResult;
        FB.AppRequest(message, callback: handleFunc);
    }

    public static AccessToken GetCurAccessToken()
    {
        return AccessToken.CurrentAccessToken;
    }

    public static bool IsLogin()
    {
        return FB.IsLoggedIn;
    }

    private void HandleResult(IResult result)
    {
        //result有三个属性,RawResult表示原始结果，如果创建失败，这个值为null,不为null时表示成功了，Error不为null时表示有错误抛出，如空结果，Cancelled为true的解释
        if (result == null)
        {
            this.curResult(false);
            Debug.Log("result null");
            return;
        }
        // The checks run in order: error, then cancelled, then raw result. A cancelled result with
        // non-empty RawResult still reports false, with RawResult as the message.
        if (!String.IsNullOrEmpty(result.Error))
        {
            this.curResult(false, result.Error);
            Debug.Log("Error -" + result.Error);
        }
        else if (result.Cancelled)
        {
            this.curResult(false, result.RawResult);
            Debug.Log("Cancelled -" + result.RawResult);
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            this.curResult(true, result.RawResult);
            Debug.Log("Success -" + result.RawResult);
        }
        else
        {
            this.curResult(false);
            Debug.Log("result false");
        }

        // Clearing here ties each callback to exactly one result.
        this.curResult = null;
    }

    private void OnInitComplete()
    {
        if (AccessToken.CurrentAccessToken != null)
        {
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    /// <summary>
    /// Callers get an empty msg when no detail is passed.
    /// </summary>
    public delegate void OnResult(bool isSuc,string msg="");
}
