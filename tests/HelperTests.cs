/*
 * Unit-tests the shared helper extensions and small value types, each on its own, with plain
 * values or bare GameObjects rather than the game's scenes. Tests that need tweens or Unity's
 * start-up calls advance time with Play from EngineTest. Private reaches non-public fields and
 * methods, so components can be configured and driven without a scene or inspector. Expected
 * values are worked from the inputs, as the comments trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GlobalExtentions;
using Interfaces;
using Isometric;
using Isometric.Extentions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Range = GlobalExtentions.Range;

namespace Tests
{
    public class HelperTests : EngineTest
    {
        /// <summary>
        /// Compares by the length of the difference, within 1e-4, because rotated and scaled
        /// corners carry float error.
        /// </summary>
        static void AssertNear(Vector3 expected, Vector3 actual) =>
            Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");

        /// <summary>
        /// Looks for a non-public instance field by name, walking from the target's type up through
        /// its base types; if none is found, it invokes a non-public instance method of that name
        /// with args instead. A non-null value is written before the field is read back, so passing
        /// no value only reads.
        /// </summary>
        static object Private(object target, string name, object value = null, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            FieldInfo field = null;
            for (var type = target.GetType(); field == null && type != null; type = type.BaseType)
                field = type.GetField(name, flags);
            if (field == null)
                return target.GetType().GetMethod(name, flags).Invoke(target, args);
            if (value != null)
                field.SetValue(target, value);
            return field.GetValue(target);
        }

        [Fact]
        public void SpaceRectPointsContainsAndIntersections()
        {
            // Corners lie at the position plus or minus half the size: (1, 1) minus (1, 0.5) gives
            // P0 (0, 0.5), and plus gives P2 (2, 1.5).
            var moved = new SpaceRect(new Vector2(2, 1), new Vector3(1, 1, 0));
            AssertNear(new Vector3(0, 0.5f), moved.P0);
            AssertNear(new Vector3(2, 1.5f), moved.P2);

            // Scaled twice along x, then turned a quarter about z.
            var turned = new SpaceRect(new Vector2(2, 1), Vector3.zero, Quaternion.Euler(0, 0, 90), new Vector3(2, 1, 1));
            // Half size (1, 0.5) scaled by (2, 1) is (2, 0.5); the quarter turn maps (x, y) to
            // (-y, x), so corner (-2, -0.5) becomes P0 (0.5, -2) and (2, -0.5) becomes P1 (0.5,
            // 2).
            AssertNear(new Vector3(0.5f, -2), turned.P0);
            AssertNear(new Vector3(0.5f, 2), turned.P1);
            // The turned rectangle spans x from -0.5 to 0.5 and y from -2 to 2, so (0, 1.5) is
            // inside and (0.8, 0) is outside.
            Assert.True(turned.Contains(new Vector2(0, 1.5f)));
            Assert.False(turned.Contains(new Vector2(0.8f, 0)));

            // A 2:1 diamond; a point in its bounding box but off the diamond is outside.
            var iso = SpaceRect.Isometric2X1;
            AssertNear(new Vector3(0, -0.35355f), iso.P0);
            AssertNear(new Vector3(0.70711f, 0), iso.P1);
            // The half diagonals are 0.70711 and 0.35355. For (0.3, 0.1), 0.3/0.70711 +
            // 0.1/0.35355 is about 0.71, inside; for (0.6, 0.3) the sum is about 1.7, outside,
            // even though both points lie within the bounding box.
            Assert.True(iso.Contains(new Vector2(0.3f, 0.1f)));
            Assert.False(iso.Contains(new Vector2(0.6f, 0.3f)));

            var square = new SpaceRect(new Vector2(2, 2), Vector3.zero);
            // Squares spanning -1..1 and 0..2 cross where their edges meet, at (0, 1) and (1, 0).
            // A square wholly inside the other still counts as intersecting but yields no crossing
            // points, and one far away does not intersect.
            Assert.True(SpaceRect.RectangleIntersection(out var crossings, square, new SpaceRect(new Vector2(2, 2), new Vector3(1, 1, 0))));
            Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 0) }, crossings.OrderBy(p => p.x));
            Assert.True(SpaceRect.RectangleIntersection(out crossings, square, new SpaceRect(new Vector2(0.5f, 0.5f), Vector3.zero)));
            Assert.Empty(crossings);
            Assert.False(SpaceRect.RectangleIntersection(out crossings, square, new SpaceRect(new Vector2(1, 1), new Vector3(5, 5, 0))));

            // The diagonals of the 0..2 square meet at (1, 1).
            Assert.True(Line.FindIntersection(out var point, new Line(Vector2.zero, new Vector2(2, 2)), new Line(new Vector2(0, 2), new Vector2(2, 0))));
            Assert.Equal(new Vector2(1, 1), point);
            // y = x and y = 3 - x would meet at (1.5, 1.5), beyond both segments, so only the
            // stretch between the given points counts; parallel segments give false as well.
            Assert.False(Line.FindIntersection(out point, new Line(Vector2.zero, Vector2.one), new Line(new Vector2(3, 0), new Vector2(2, 1))));
            Assert.False(Line.FindIntersection(out point, new Line(Vector2.zero, Vector2.right), new Line(Vector2.up, Vector2.one)));
        }

        [Fact]
        public void IsoRectSpansATileFromItsCenterPoint()
        {
            // The tile is centered on the given point and reaches 1.28 to each side and 0.64 up
            // and down.
            var tile = new IsoRect(new Vector2(1.28f, 0.64f));
            Assert.Equal(new Vector2(1.28f, 1.28f), tile.P_Up);
            Assert.Equal(new Vector2(1.28f, 0f), tile.P_Bottom);
            Assert.Equal(new Vector2(2.56f, 0.64f), tile.P_Right);
            Assert.Equal(new Vector2(0f, 0.64f), tile.P_Left);
            // (0.78, 0.64) lies 0.5 left of the center on the middle row, inside the tile.
            Assert.True(tile.Contains(0.78f, 0.64f));
            Assert.False(tile.Contains(new Vector2(3, 2)));
        }

        [Fact]
        public void MatrixAndArrayExtentions()
        {
            var m = new[,] { { 1, 2, 3 }, { 4, 5, 6 } };
            // Transposing the 2x3 matrix gives 3x2; ToArray and ToList read row by row.
            var t = m.TransposeMatrix();
            Assert.Equal(new[] { 3, 2 }, new[] { t.GetLength(0), t.GetLength(1) });
            Assert.Equal(new[] { 1, 4, 2, 5, 3, 6 }, t.ToArray());
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, m.ToList());
            // The selector gets the column as x, the row as y, then the value: 2 sits at column 1,
            // row 0, giving 102, and 4 starts the second row as 014.
            Assert.Equal(new[] { "001", "102", "203", "014" }, m.ToList((x, y, s) => $"{x}{y}{s}").Take(4));
            // ToMatrix fills rows in order and drops values past rows times columns, so the
            // seventh value is lost; a short input leaves the remaining cells at the default 0.
            var filled = new[] { 1, 2, 3, 4, 5, 6, 7 }.ToMatrix(2, 3);
            Assert.Equal(m, filled);
            Assert.Equal(0, new[] { 1, 2, 3, 4, 5 }.ToMatrix(2, 3)[1, 2]);

            Assert.Equal(new[] { 4, 5, 6 }, m.GetRow(1));
            Assert.Equal(new[] { 3, 6 }, m.GetColumn(2));
            Assert.True(((int[])null).IsNullOrEmpty());
            Assert.True(new int[0].IsNullOrEmpty());
            Assert.False(new[] { 0 }.IsNullOrEmpty());
            var list = new List<string> { "a", "b" };
            // An index out of range gives false and the element type's default, null for strings;
            // a negative index fails validation.
            Assert.True(list.TryGetElement(1, out var element));
            Assert.Equal("b", element);
            Assert.False(list.TryGetElement(2, out element));
            Assert.Null(element);
            Assert.False(list.ValidateIndex(-1));
        }

        [Fact]
        public void TimeHelperFormatsParsesAndSplits()
        {
            var date = new DateTime(2024, 3, 5, 7, 8, 9);
            // Dates are written and read in one fixed dotted format with a 24-hour clock. Any
            // other format makes StringToDate throw, while its out form returns false and a
            // default date.
            Assert.Equal("2024.03.05 07:08:09", date.DateToString());
            Assert.Equal(date, "2024.03.05 07:08:09".StringToDate());
            Assert.Throws<FormatException>(() => "2024-03-05".StringToDate());
            Assert.False("2024-03-05".StringToDate(out var parsed));
            Assert.Equal(default(DateTime), parsed);

            // 90061 is 86400 + 3600 + 60 + 1, so 1 day, 1 hour, 1 minute and 1 second. Leading
            // units are dropped while zero (3661 has no day part, 61 no hour part), but once days
            // show, a zero hour is still written, as for 86401.
            Assert.Equal("1:01:01:01", 90061.ConvertToDate());
            Assert.Equal("01:01:01", 3661.ConvertToDate());
            Assert.Equal("01:01", 61.ConvertToDate());
            Assert.Equal("1:00:00:01", 86401.ConvertToDate());
            // The localized form keeps only the two largest units: days and hours for 90061, hours
            // and minutes for 3661, and minutes and seconds for 61.
            Assert.Equal("1д 1ч", 90061.ConvertToDateLocalize());
            Assert.Equal("1ч 01м", 3661.ConvertToDateLocalize());
            Assert.Equal("01м 01с", 61.ConvertToDateLocalize());

            // Arguments run seconds, minutes, hours: 5 + 2*60 + 1*3600 = 3725. Splitting 3725
            // gives back the same parts with 0 days.
            Assert.Equal(3725, TimeHelper.ToSeconds.ConvertToSeconds(5, 2, 1));
            3725.ConvertToDate(out var s, out var min, out var h, out var d);
            Assert.Equal(new[] { 5, 2, 1, 0 }, new[] { s, min, h, d });
        }

        [Fact]
        public void CurvesNormalizeAndCompare()
        {
            var curve = new AnimationCurve(new Keyframe(1, 2), new Keyframe(3, 6));
            // Time is the last key's time, 3.
            Assert.Equal(3f, curve.Time());
            // Normilized changes the curve in place and returns it. Values shift down by the
            // lowest value, 2; times double from 1 and 3 to 2 and 6, so the last key lands on the
            // given 6. With no argument the times stay as they are.
            Assert.Same(curve, curve.Normilized(6f));
            Assert.Equal(new[] { (2f, 0f), (6f, 4f) }, curve.keys.Select(k => (k.time, k.value)));
            var shifted = new AnimationCurve(new Keyframe(1, 2), new Keyframe(3, 6)).Normilized();
            Assert.Equal(new[] { (1f, 0f), (3f, 4f) }, shifted.keys.Select(k => (k.time, k.value)));

            // Differing values are not plane; equal values, or a single key, are.
            Assert.False(new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, -1)).IsLinearAndPlane());
            Assert.True(new AnimationCurve(new Keyframe(0, 2), new Keyframe(1, 2)).IsLinearAndPlane());
            Assert.True(new AnimationCurve(new Keyframe(0, 5)).IsLinearAndPlane());
            // a key made in code has an action to call
            new AnimationKey(0.5f, "half").CallAction();
        }

        [Fact]
        public void TextHelpers()
        {
            // Rich-text tags wrap the text; the color is written as an uppercase hex code.
            Assert.Equal("<b>a</b>", "a".Bold());
            Assert.Equal("<i>a</i>", "a".Italic());
            Assert.Equal("<size=12>a</size>", "a".Size(12));
            Assert.Equal("<color=#FF0000>a</color>", "a".Color(UnityEngine.Color.red));
            // Every occurrence is removed, and text without the substring comes back unchanged.
            Assert.Equal("a-b", "a-b".FindAndRemove("+"));
            Assert.Equal("ab", "a-b-".FindAndRemove("-"));
            Assert.Equal(32f, "abcd".Width());
        }

        [Fact]
        public void VectorsAndMath()
        {
            Assert.Equal(new Vector3(1, 2, 3), Vectors.Middle(Vector3.zero, new Vector3(2, 4, 6)));
            Assert.Equal(new Vector2(1, 2), Vectors.Middle(Vector2.zero, new Vector2(2, 4)));
            // Assigned from a Vector3 and cast back, keeping all three components.
            Vectors.SerializableVector3 stored = new Vector3(1, 2, 3);
            Assert.Equal(new Vector3(1, 2, 3), (Vector3)stored);
            // A distance of 0.05 counts as near with tolerance 0.1 but not with the default
            // tolerance.
            Assert.True(Vector3.zero.IsNear(new Vector3(0, 0, 0.05f), 0.1f));
            Assert.False(Vector3.zero.IsNear(new Vector3(0, 0, 0.05f)));

            Assert.Equal(3, 2.7f.RoundToInt());
            Assert.Equal(3, (-3).Abs());
            Assert.Equal(-1f, (-2f).Sign());
            // RandomSign may flip the sign but keeps the size.
            Assert.Equal(5f, 5f.RandomSign().Abs());
            Assert.True((0.1f + 0.2f).IsNear(0.3f));
            Assert.False(1f.NearTo(1.1f));
            // Angles wrap into one turn: -90 becomes 270 and 450 becomes 90.
            Assert.Equal(270f, (-90f).ToAngle());
            Assert.Equal(90f, 450f.ToAngle());
            // Each of AbsX, AbsY and AbsZ makes only its own component positive.
            Assert.Equal(new Vector2(1, -2), new Vector2(-1, -2).AbsX());
            Assert.Equal(new Vector3(-1, 2, 3), new Vector3(-1, -2, -3).AbsY().AbsZ());
        }

        class Item
        {
        }

        [Fact]
        public void ListStaffsRemoveAndActOnTheItemsAbove()
        {
            Item a = new Item(), b = new Item(), c = new Item(), d = new Item();
            var list = new List<Item> { a, b, c, d };
            var touched = new List<Item>();
            // RemoveAndDo takes b out and calls the action on each item after it, c and d, in
            // order; c then moves down to index 1.
            list.RemoveAndDo(b, touched.Add);
            Assert.Equal(new[] { c, d }, touched);
            Assert.Equal(new[] { a, c, d }, list);
            Assert.Equal(1, list.index(c));

            touched.Clear();
            // RemoveRangeAndDo removes c and everything after it, calling the action on the items
            // after c but not on c itself.
            list.RemoveRangeAndDo(c, touched.Add);
            Assert.Equal(new[] { d }, touched);
            Assert.Equal(new[] { a }, list);

            // An item not in the list: everything counts as above it.
            touched.Clear();
            // Nothing is removed, and the one remaining item, a, is acted on.
            list.RemoveAndDo(b, touched.Add);
            Assert.Equal(new[] { a }, touched);
            Assert.Single(list);
        }

        [Fact]
        public void ComponentAndUIStaffs()
        {
            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(4, 0, 0);
            var child = new GameObject("child").transform;
            child.localScale = new Vector3(3, 3, 3);
            child.position = new Vector3(5, 5, 5);
            // With a null parent, nothing is parented and null is returned.
            Assert.Null(child.SetAnIdenticalParent(null));
            Assert.Null(child.parent);
            // Parenting returns the child, moves it onto the parent's position (4, 0, 0) and
            // resets its local scale to one.
            Assert.Same(child, child.SetAnIdenticalParent(parent));
            Assert.Same(parent, child.parent);
            Assert.Equal(new Vector3(4, 0, 0), child.position);
            Assert.Equal(Vector3.one, child.localScale);

            var root = new GameObject("root");
            root.AddComponent<Canvas>();
            root.AddComponent<CanvasScaler>().referencePixelsPerUnit = 50;
            root.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            var inner = new GameObject("inner").AddComponent<Canvas>();
            inner.transform.SetParent(root.transform, false);
            var image = new GameObject("image").AddComponent<Image>();
            image.transform.SetParent(inner.transform, false);
            image.rectTransform.sizeDelta = new Vector2(200, 150);
            // 200x150 over the sprite's 100x50 gives (2, 3); the root's 0.5 scale makes that (1,
            // 1.5), and 50 pixels per unit give (50, 75).
            image.sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 50), Vector2.zero);
            // Rect over the sprite's pixels, times the lossy scale and the root's pixels per unit.
            Assert.Equal(new Vector2(50, 75), image.GetSpriteScale());
        }

        [Fact]
        public void RangeContainsAndClamps()
        {
            // Both ends are included, so 10 is contained, and Clamp pulls 12 back to 10.
            var range = new Range(0, 10);
            Assert.True(range.Contains(10));
            Assert.False(range.Contains(-0.1f));
            Assert.Equal(10f, range.Clamp(12));
            // After narrowing to 5..6, 4 is outside and 7 clamps to 6.
            range.SetMin(5);
            range.SetMax(6);
            Assert.False(range.Contains(4));
            Assert.Equal(6f, range.Clamp(7));
        }

        [Fact]
        public void RectTransformEdgesAndIPhoneXFieldButtons()
        {
            var rect = new GameObject("field").AddComponent<RectTransform>();
            // SetTop writes the negated inset to offsetMax.y and SetBottom writes the inset to
            // offsetMin.y.
            rect.SetTop(5);
            rect.SetBottom(7);
            Assert.Equal(7f, rect.offsetMin.y);
            Assert.Equal(-5f, rect.offsetMax.y);

            var field = rect.gameObject.AddComponent<IPhoneXField>();
            // SimulateLeft, SimulateRight and Normalaize are not fields, so Private invokes them
            // as methods.
            Private(field, "m_RectField", rect);
            Private(field, "m_MinValue", 4f);
            // SimulateLeft puts an inset of 80 on the left and m_MinValue, 4, on the right,
            // leaving the y offsets from SetTop and SetBottom alone.
            Private(field, "SimulateLeft");
            Assert.Equal(new Vector2(80, 7), rect.offsetMin);
            Assert.Equal(new Vector2(-4, -5), rect.offsetMax);
            // SimulateRight mirrors that, with 4 on the left and 80 on the right; Normalaize sets
            // both to 4.
            Private(field, "SimulateRight");
            Assert.Equal(new Vector2(4, -80), new Vector2(rect.offsetMin.x, rect.offsetMax.x));
            Private(field, "Normalaize");
            Assert.Equal(new Vector2(4, -4), new Vector2(rect.offsetMin.x, rect.offsetMax.x));

            // Both tweens last 0.5 s and run together, so after 0.6 s of play the left inset is 30
            // and the right 10, with y untouched.
            rect.DoLeft(30, 0.5f).Play();
            rect.DoRight(10, 0.5f).Play();
            Play(0.6f);
            Assert.Equal(new Vector2(30, 7), rect.offsetMin);
            Assert.Equal(new Vector2(-10, -5), rect.offsetMax);
        }

        [Fact]
        public void SerializableDictionariesSurviveTheirSerializationCallbacks()
        {
            // Fills one entry, copies it out with OnBeforeSerialize, empties the dictionary and
            // rebuilds from the copy; exactly that entry must come back.
            void RoundTrip<TKey, TValue, TStorage>(SerializableDictionaryBase<TKey, TValue, TStorage> dictionary, TKey key, TValue value)
            {
                dictionary[key] = value;
                dictionary.OnBeforeSerialize();
                dictionary.Clear();
                dictionary.OnAfterDeserialize();
                Assert.Equal(value, Assert.Single(dictionary).Value);
            }
            RoundTrip(new ObjectColorDictionary(), new GameObject("o"), new UnityEngine.Color(0, 1, 0));
            RoundTrip(new QuaternionMyClassDictionary(), Quaternion.identity, new MyClass { i = 1 });
            var colors = new[] { UnityEngine.Color.red };
            var palette = new StringColorArrayDictionary();
            RoundTrip(palette, "warm", colors);
            // Color arrays are kept in ColorArrayStorage wrappers whose data is the very array
            // that was stored.
            palette.OnBeforeSerialize();
            Assert.Same(colors, Assert.IsType<ColorArrayStorage>(((object[])Private(palette, "m_values")).Single()).data);

            var names = new StringStringDictionary { { "a", "1" }, { "b", "2" } };
            // Rebuilding replaces the contents with what was serialized, so c, added after
            // OnBeforeSerialize, is dropped.
            names.OnBeforeSerialize();
            names.Clear();
            names["c"] = "3";
            names.OnAfterDeserialize();
            Assert.Equal(new[] { "a", "b" }, names.Keys.OrderBy(k => k));

            // Arrays released after loading, or of unequal length, leave the contents alone.
            names.OnAfterDeserialize();
            Assert.Equal(2, names.Count);
            Private(names, "m_keys", new[] { "x", "y" });
            Private(names, "m_values", new[] { "1" });
            names.OnAfterDeserialize();
            Assert.Equal("1", names["a"]);
            Assert.False(names.ContainsKey("x"));
        }

        /// <summary>
        /// Counts Initialize calls and finishes each one through StartInitialization.
        /// </summary>
        class Setup : InitializableBehavior
        {
            public int Runs;
            public override void Initialize()
            {
                Runs++;
                StartInitialization();
            }
        }

        /// <summary>
        /// Counts OnInitialize calls, which StartInitialization runs.
        /// </summary>
        class SerializedSetup : InitializableSerializedBehavior
        {
            public int Runs;
            public override void OnInitialize() => Runs++;
        }

        [Fact]
        public void InitializableBehaviorsStartOnce()
        {
            // onStart is not yet initialized right after AddComponent; early is started by hand
            // and runs OnInitialize once.
            var onStart = new GameObject("a").AddComponent<Setup>();
            var early = new GameObject("b").AddComponent<SerializedSetup>();
            Assert.False(onStart.Initialized);
            early.StartInitialization();
            Assert.Equal(1, early.Runs);

            // After a short play, Setup's Initialize has run once and reached Initialized through
            // StartInitialization, and early has not run a second time.
            Play(0.05f);
            Assert.True(onStart.Initialized);
            Assert.Equal(1, onStart.Runs);
            Assert.Equal(1, early.Runs);
        }
    }
}
