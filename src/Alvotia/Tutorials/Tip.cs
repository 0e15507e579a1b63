using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Tutorials
{
    /// <summary>
    /// A loading-screen tip: its text, an optional image downloaded from ImageURL, its weight in
    /// the random draw, and the tutorial conditions that must all hold for it to be drawn.
    /// </summary>
    public class Tip
    {
        public string Text { get; set; }
        public Sprite Sprite { get; set; }
        public float Weight { get; set; }
        public string ImageURL { get; set; }

        private List<ITutorialCondition> m_conditions = new List<ITutorialCondition>();

        public Tip()
        {
            Weight = 1f;
        }

        public void AddCondition(ITutorialCondition condition)
        {
            m_conditions.Add(condition);
        }

        public bool ConditionsMet
        {
            get { return Tutorial.EvaluateConditions(m_conditions); }
        }

        /// <summary>
        /// Downloads ImageURL (relative to rootUrl unless it is a full URL) into Sprite, then calls
        /// onLoaded with this tip when given. A failed download only logs and leaves Sprite null.
        /// </summary>
        public IEnumerator LoadImage(Action<Tip> onLoaded, string rootUrl)
        {
            string url = ImageURL.Contains("://") ? ImageURL : rootUrl + ImageURL;
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning(string.Format("Tip: image {0} could not be loaded: {1}", url, www.error));
                yield break;
            }

            Texture2D texture = www.texture;
            Sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (onLoaded != null)
            {
                onLoaded(this);
            }
        }
    }
}
