/*
 * Serves dialog text from the "dialogs" resource table; the nested String keeps a key and resolves
 * it when used as a string.
 */
using System;

namespace Localization
{

[Serializable]
public class LocalizeDialog : LocalizationBase<LocalizeDialog, LocalizeDialog.String >
{
	#region Fields and Properties

	// Resources.
	protected override string ResourcesFileName
	{
		get { return "dialogs"; }
	}

	#endregion

	#region Inner Types

	[System.Serializable]
	public class String : LocalizedString     // Customize new class name to differentiate from other category inner class.
	{
		public String()
			: base() { }

		public String(string key)
			: base(key) { }

		public String(int index)
			: base(index) { }

		/// <summary>
		/// Convert LocalizeDialog.String into string.
		/// </summary>
		public static implicit operator string(LocalizeDialog.String local_string)
		{
			// Text is fetched at each conversion, so it follows the current device language index,
			// and "<comma>" markers become commas.
			return GetLocalizedText(local_string.m_Key, GetDeviceLangIndex()).Replace(CommaKey, CommaValue) ;
		}
	}

	#endregion
}

}
