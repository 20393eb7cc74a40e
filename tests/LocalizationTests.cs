using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Localization;
using Sirenix.OdinInspector;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LocalizationTests : EngineTest
    {
        /// <summary>Reaches the table's protected look-ups, as a derived category would.</summary>
        class DialogTable : LocalizeDialog
        {
            public static int Search(string word) => SearchIndexOf(word);
            public static string Text(int key_index, int local_index) => GetLocalizedText(key_index, local_index);
        }

        class CountingText : LocalizedText
        {
            public int Dirty;
            public override void SetLayoutDirty() => Dirty++;
        }

        static string Console(Action action)
        {
            var previous = System.Console.Out;
            var output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(previous);
            }
            return output.ToString();
        }

        public LocalizationTests()
        {
            LocalizeDialog.RefrashLocalicationFile();
            LocalizeFurniture.RefrashLocalicationFile();
            LocalizeMain.RefrashLocalicationFile();
        }

        [Fact]
        public void TablesGiveTextsByKeyAndIndexWithCommasRestored()
        {
            Assert.Equal("Hello, friend", (string)new LocalizeDialog.String("Dialog_Greeting"));
            Assert.Equal("See you later", (string)new LocalizeDialog.String(2));
            Assert.Equal("Dialog_Farewell", new LocalizeDialog.String(2).Key);
            Assert.Equal("Table, oak", (string)new LocalizeFurniture.String("furniture_table"));
            Assert.Equal("Chair", (string)new LocalizeFurniture.String(1));
            Assert.Equal("Preloader_8", new LocalizeMain.String(8).Key);
            Assert.NotEqual("EN", (string)new LocalizeMain.String("Preloader_8"));
            Assert.NotEmpty((string)new LocalizeMain.String("Preloader_8"));

            // An unknown key falls back to the first column, the language's name.
            Assert.Equal("EN", (string)new LocalizeDialog.String("Dialog_Missing"));
            Assert.Equal(string.Empty, (string)new LocalizeDialog.String(null));
        }

        [Fact]
        public void TableSearchesPrintsAndReloads()
        {
            Assert.Equal(1, DialogTable.Search("friend"));
            Assert.Equal(2, DialogTable.Search("later"));
            Assert.Equal(-1, DialogTable.Search("nowhere"));
            Assert.Equal("Hello<comma> friend", DialogTable.Text(1, 1));
            Assert.Equal(string.Empty, DialogTable.Text(3, 1));
            Assert.Equal(string.Empty, DialogTable.Text(1, 2));

            var printed = Console(LocalizeFurniture.WriteConsole);
            Assert.Contains("Leng | Furniture_Chair | Furniture_Table", printed);
            Assert.Contains("EN | Chair | Table<comma> oak", printed);

            LocalizeDialog.RefrashLocalicationFile();
            Assert.Equal("See you later", (string)new LocalizeDialog.String("Dialog_Farewell"));
        }

        [Fact]
        public void LocalizationObjectGivesTextsKeysAndLanguages()
        {
            var table = ScriptableObject.CreateInstance<LocalizationObject>();
            var fields = typeof(LocalizationObject);
            void Set(string name, object value) =>
                fields.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, value);
            Set("m_Local", new[] { "Leng", "Key_A", "Key_B", "EN", "a", "b", "DE", "ä", "bb" });
            Set("Width", 3);
            Set("Height", 3);
            Set("m_KeyIndex", 2);
            Set("m_LangIndex", 2);

            Assert.Equal("b", table.GetText(2, 1));
            Assert.Equal("ä", table.GetText(1, 2));

            // The inspector's drop-downs.
            ValueDropdownList<int> List(string name) =>
                (ValueDropdownList<int>)fields.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(table);
            Assert.Equal(new[] { ("Leng", 0), ("Key_A", 1), ("Key_B", 2) }, List("Keys").Select(i => (i.Text, i.Value)));
            Assert.Equal(new[] { "Leng", "EN", "DE" }, List("Langs").Select(i => i.Text));

            Assert.Equal("bb", Console(table.DebugElement).Trim());
        }

        [Fact]
        public void TrackedTextsHearTheirFontsTextureRebuilt()
        {
            var font = new Font();
            var other = new Font();
            CountingText Text(Font f)
            {
                var go = new GameObject("text");
                go.SetActive(false);
                var text = go.AddComponent<CountingText>();
                text.font = f;
                go.SetActive(true);
                text.Dirty = 0;
                return text;
            }
            var first = Text(font);
            var second = Text(font);
            var elsewhere = Text(other);

            // Disabled and enabled again, it is still tracked once.
            first.enabled = false;
            first.enabled = true;

            font.RebuildTexture();
            Assert.Equal(1, first.Dirty);
            Assert.Equal(1, second.Dirty);
            Assert.Equal(0, elsewhere.Dirty);

            LocalizedFontUpdateTracker.UntrackText(second);
            font.RebuildTexture();
            Assert.Equal(2, first.Dirty);
            Assert.Equal(1, second.Dirty);
        }
    }
}
