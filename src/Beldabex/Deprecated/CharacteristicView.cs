/*
 * Displays one characteristic: SetValue writes an integer into the text label, and SetActivated
 * shows or hides a highlight image. The label must be assigned, while a missing highlight is
 * simply skipped.
 */
using WELRIVEX;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;



using Beldabex;


namespace Beldabex.Deprecated
{
    public class CharacteristicView : MonoBehaviour
    {
        [SerializeField]
        Text m_valueTxt;
        [SerializeField]
        Image m_highlightImg;

        public void SetValue(int value)
        {
            m_valueTxt.text = value.ToString();
        }

        public void SetActivated(bool isActive)
        {
            if( m_highlightImg)
            {
                m_highlightImg.enabled = isActive;
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
