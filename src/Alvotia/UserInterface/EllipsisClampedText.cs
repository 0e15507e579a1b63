using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.UserInterface
{
	/// <summary>
	/// Cuts a Text to maxLines lines and ends it with "..." using the layout text generator's line
	/// data.
	/// </summary>
	public class EllipsisClampedText : MonoBehaviour
	{
		/// <summary>
		///     Quick reference to the Text label this script is attached to.
		/// </summary>
		public Text uiText
		{
			get
			{
				if (m_text == null)
				{
					m_text = GetComponent<Text>();
				}

				return m_text;
			}
		}

		private Text m_text;

		/// <summary>
		///     The maximum number of lines the text is allowed to be.
		///     Useful if editing more then one of these fields and need them clipped to the same number of lines.
		///     Caveat is that any string longer then maxLines will be clipped to maxLines even if say your other field(with a higher number) needed more lines.
		///     This is basically a safe mode, have another field you want to support more so it's not clipped.
		///     In that case you change the amount of support it allows.
		/// </summary>
		[SerializeField]
		private int maxLines = 1;

		/// <summary>
		///     Perform the clamp, located after onUpdate and before onLateUpdate.
		///     If you've already updated the Canvases and just need to clamp, you can disable this feature to save some time.
		/// </summary>
		/// <param name="updateCanvases">Whether or not the Canvases should be updated.</param>
		public void Clamp(bool updateCanvases = false)
		{
			if (updateCanvases)
				Canvas.ForceUpdateCanvases();

			// Do we have more lines then we're allowed?
			if (uiText.cachedTextGeneratorForLayout.lineCount > maxLines)
			{
				// Grab the character that equals the end of the allowed area.
				var endCharacterIndex = uiText.cachedTextGeneratorForLayout.lines[maxLines].startCharIdx;

				// Remove trailing whitespace.
				while (endCharacterIndex > 4 && uiText.text[endCharacterIndex - 4] == ' ')
				{
					endCharacterIndex--;
				}

				// Set the string adding a clamp.
				uiText.text = uiText.text.Substring(0, Mathf.Max(0, endCharacterIndex - 3)) + "...";
			}
		}
	}
}
