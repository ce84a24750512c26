/*
 * A UI Text whose content is the LanguageServer translation of textID. It refreshes in Start,
 * whenever the language changes, and immediately when TextID is assigned. Because of
 * ExecuteInEditMode, this also happens in the editor. Unknown ids show the id itself, following
 * Get.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Localizable Text", 11)]
	[ExecuteInEditMode()]
	public class LocalizableText : Text
	{
		[SerializeField] [TextArea(3,10)]
		protected string textID = null;

		public string TextID {
			get {
				return textID;
			}
			set {
				textID = value;
				this.text = LanguageServer.Instance.Get(textID);
			}
		}

		/// <summary>
		/// Start refreshes once before subscribing, so the text is correct even if no language
		/// change follows.
		/// </summary>
		protected override void Start()
		{
			OnLanguageChanged ();
			LanguageServer.OnLanguageChanged += OnLanguageChanged;
		}

		protected override void OnDestroy(){
			LanguageServer.OnLanguageChanged -= OnLanguageChanged;
		}

		protected void OnLanguageChanged()
		{
			this.text = LanguageServer.Instance.Get(textID);
		}

	}
}
