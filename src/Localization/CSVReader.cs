using System.Linq;
using System.Text;
using UnityEngine;

namespace Localization
{
    public static class CSVReader
    {
        private const char m_Separator = ',';

        /// <summary>
        /// Splits a table into a grid: grid[row, column], a row for each line and a column for each field.
        /// Missing fields of a short line are empty strings.
        /// </summary>
        public static string[,] SplitCsvGrid(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new string[0, 0];
            }

            var lines = text.TrimStart('\uFEFF').Replace("\r\n", "\n").Replace('\r', '\n').Split('\n').ToList();

            while (lines.Count > 0 && string.IsNullOrWhiteSpace(lines[lines.Count - 1]))
            {
                lines.RemoveAt(lines.Count - 1);
            }

            var rows = lines.Select(line => line.Split(m_Separator)).ToArray();
            int width = rows.Length == 0 ? 0 : rows.Max(row => row.Length);

            string[,] grid = new string[rows.Length, width];

            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    grid[y, x] = x < rows[y].Length ? rows[y][x] : string.Empty;
                }
            }

            return grid;
        }

        /// <summary>
        /// Logs the grid, a line for each row.
        /// </summary>
        public static void DebugOutputGrid(string[,] grid)
        {
            var text = new StringBuilder();

            for (int y = 0; y < grid.GetLength(0); y++)
            {
                for (int x = 0; x < grid.GetLength(1); x++)
                {
                    if (x > 0)
                    {
                        text.Append(" | ");
                    }
                    text.Append(grid[y, x]);
                }
                text.AppendLine();
            }

            Debug.Log(text.ToString());
        }
    }
}
