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

			List<LocalizedText> m_TrackingList;
			m_Tracked.TryGetValue(t.font, out m_TrackingList);

			if (m_TrackingList == null)
			{
				m_TrackingList = new List<LocalizedText>();

				m_Tracked.Add(t.font, m_TrackingList);

				Font font = t.font;

				font.textureRebuildCallback += RebuildForFont(t.font);
			}

			for (int i = 0; i < m_TrackingList.Count; i++)
			{
				if (m_TrackingList[i] == t)
				{
					return;
				}
			}

			m_TrackingList.Add(t);
		}

		private static Font.FontTextureRebuildCallback RebuildForFont(Font f)
		{
			return delegate
			{
				List<LocalizedText> text;
				m_Tracked.TryGetValue(f, out text);

				if (text == null)
				{
					return;
				}

				for (int i = 0; i < text.Count; i++)
				{
					text[i].FontTextureChanged();
				}
			};
		}

		public static void UntrackText(LocalizedText t)
		{
			if (t.font == null)
			{
				return;
			}

			List<LocalizedText> m_TrackingList;
			m_Tracked.TryGetValue(t.font, out m_TrackingList);

			if (m_TrackingList == null)
			{
				return;
			}

			m_TrackingList.Remove(t);
		}
	}
}
