/*
 * ScriptableObject holding a string table that is edited through Odin's table drawer. The table is
 * kept as a flat serialized array plus Width and Height. m_LocalGrid rebuilds a 2D array from
 * these on every get, and flattens an assigned array back while recording its dimensions. The
 * dropdowns label key indexes from GetRow(0) and language indexes from GetColumn(0), and
 * DebugElement logs the selected cell.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Isometric.Extentions;

namespace Localization
{
	[CreateAssetMenu]
	public class LocalizationObject : ScriptableObject
	{
		/// <summary>
		/// Four slots match the default 2 by 2 size.
		/// </summary>
		[SerializeField, HideInInspector]
        private string[] m_Local = new string[4];

		public string GetText(int key_index, int local_index)
		{
			// Indexed as [language, key], the reverse of the argument order.
			return m_LocalGrid[local_index, key_index];
		}
		
		[Button]
		public void DebugElement()
		{
			Debug.Log(GetText(m_KeyIndex, m_LangIndex));
		}

        #region ODINS_INSPECTOR

        [SerializeField, ValueDropdown(nameof(Keys))]
        private int m_KeyIndex;
        [SerializeField, ValueDropdown(nameof(Langs))]
        private int m_LangIndex;

        [ShowInInspector, ToggleGroup("FieldGroup/m_HighlightField")]
        [TableMatrix(DrawElementMethod = nameof(DrawCell))]
        private string[,] m_LocalGrid
        {
            get
            {
                return Matrix.ToMatrix(m_Local, Height, Width);
            }
	        set
            {
                // Dimensions are stored before flattening so the next get can reshape the flat
                // array.
                Height = value.GetLength(0);
                Width = value.GetLength(1);
                m_Local = Matrix.ToArray(value);
            }
        }

		[SerializeField, HideInInspector]
		int Width = 2;

        [SerializeField, HideInInspector]
		int Height = 2;

        #endregion ODINS_INSPECTOR

        #region Odins_DropDrawLogick

        private ValueDropdownList<int> Keys
		{
			get
			{
				ValueDropdownList<int> list = new ValueDropdownList<int>();

				string[] keys = m_LocalGrid.GetRow(0);

				for (int i = 0; i < keys.Length; i++)
				{
					list.Add(keys[i], i);
				}
				return list;
			}
		}

		private ValueDropdownList<int> Langs
		{
			get
			{
				ValueDropdownList<int> list = new ValueDropdownList<int>();

				string[] local = m_LocalGrid.GetColumn(0);

				for (int i = 0; i < local.Length; i++)
				{
					list.Add(local[i], i);
				}
				return list;
			}
		}

        private static string DrawCell(Rect rect, string value)
		{
			return value;
		}

		#endregion Odins_DropDrawLogick
	}
}
