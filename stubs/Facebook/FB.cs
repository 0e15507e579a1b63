// Stand-in for the Facebook SDK for Unity (Facebook.Unity), written for this build. Sign-in is not
// rebuilt: the SDK initialises, nobody is ever logged in, a login answers "cancelled", and graph
// calls and app invites answer the error "not logged in". Purchases logged to it are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        /// <summary>Nobody signs in here, so there is never a current token.</summary>
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAppInviteResult
    {
        private Result(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            // RawResult is a fixed JSON string built here, where the SDK gives the raw response
            // text.
            RawResult = cancelled ? "{\"cancelled\":true}" : "{\"error\":{\"message\":\"" + error + "\"}}";
        }

        public static Result NotLoggedIn()
        {
            return new Result("not logged in", false);
        }

        public static Result UserCancelled()
        {
            return new Result(null, true);
        }

        public string Error { get; private set; }

        public bool Cancelled { get; private set; }

        public string RawResult { get; private set; }

        public AccessToken AccessToken
        {
            get { return null; }
        }

        public Texture2D Texture
        {
            get { return null; }
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Does nothing, where the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(Result.UserCancelled());
            }
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(Result.UserCancelled());
            }
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            if (callback != null)
            {
                callback(Result.NotLoggedIn());
            }
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null)
                {
                    callback(Result.NotLoggedIn());
                }
            }
        }
    }
}
