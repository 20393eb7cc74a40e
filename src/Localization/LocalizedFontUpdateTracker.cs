/*
 * Keeps, per font, the LocalizedText objects that use it, and on that font's texture rebuild calls
 * FontTextureChanged on each of them. Texts with no font are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
	public static class LocalizedFontUpdateTracker
	{
		private static Dictionary<Font, List<LocalizedText>> m_Tracked = new Dictionary<Font, List<LocalizedText>>();

		public static void TrackText(LocalizedText t)
		{
			if (t.font == null)
			{
				return;
			}

			List<LocalizedText> tracking_list;
			m_Tracked.TryGetValue(t.font, out tracking_list);

			if (tracking_list == null)
			{
				tracking_list = new List<LocalizedText>();

				m_Tracked.Add(t.font, tracking_list);

				// Subscribed once, when a font's list is created; UntrackText only removes the
				// text, leaving the list and the subscription in place.
				t.font.textureRebuildCallback += RebuildForFont(t.font);
			}

			// A reference comparison keeps a text from being added twice.
			for (int i = 0; i < tracking_list.Count; i++)
			{
				if (tracking_list[i] == t)
				{
					return;
				}
			}

			tracking_list.Add(t);
		}

		private static Font.FontTextureRebuildCallback RebuildForFont(Font f)
		{
			return delegate
			{
				List<LocalizedText> texts;
				m_Tracked.TryGetValue(f, out texts);

				if (texts == null)
				{
					return;
				}

				for (int i = 0; i < texts.Count; i++)
				{
					texts[i].FontTextureChanged();
				}
			};
		}

		public static void UntrackText(LocalizedText t)
		{
			if (t.font == null)
			{
				return;
			}

			List<LocalizedText> tracking_list;
			// Looks up by the text's current font, so the text leaves only the list of the font it
			// has now.
			m_Tracked.TryGetValue(t.font, out tracking_list);

			if (tracking_list == null)
			{
				return;
			}

			tracking_list.Remove(t);
		}
	}
}
