/*
 * Tests the interface layer in isolation by building its components on a fresh 800x600 canvas and
 * filling their non-public fields by reflection instead of loading a scene. Element and Part wire
 * an element's rect, order and hide direction, and a part's alignment and element list; Collection
 * builds a list of type names. The tests then call the public show, hide and lock methods, step
 * tweens with Play, and check which elements are active, their CanvasGroup alpha and their
 * anchored positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Interfaces;
using Interfaces.Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InterfaceTests : EngineTest
    {
        /// <summary>
        /// Adds nothing to ViewValuePanel; the test adds this type as the panel component.
        /// </summary>
        class ValuePanel : ViewValuePanel
        { }

        /// <summary>
        /// Walks up the base types until one declares the non-public instance field, so fields
        /// declared in a base class are found too.
        /// </summary>
        static void SetField(object target, string name, object value)
        {
            var type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
                type = type.BaseType;
            type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        readonly Transform m_Canvas;

        /// <summary>
        /// Each test gets its own 800x600 canvas to parent elements under.
        /// </summary>
        public InterfaceTests()
        {
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(800, 600);
            m_Canvas = canvas.transform;
        }

        GameObject Ui(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the new object's local layout instead of preserving its world
            // position.
            go.transform.SetParent(m_Canvas, false);
            return go;
        }

        /// <summary>
        /// The element moves its own RectTransform; order sets its place in a part's stack, and the
        /// hide direction sets the side it leaves toward, Top unless given.
        /// </summary>
        T Element<T>(int order, Vector2 size, BaseAlignment hideDirection = BaseAlignment.Top) where T : InterfaceElement
        {
            var element = Ui(typeof(T).Name).AddComponent<T>();
            ((RectTransform)element.transform).sizeDelta = size;
            SetField(element, "m_BaseRectTransform", element.transform);
            SetField(element, "m_Order", order);
            SetField(element, "m_HideDirection", hideDirection);
            // TopInterfacePanel also needs its m_Panels array, given here as empty.
            if (element is TopInterfacePanel)
                SetField(element, "m_Panels", new ViewValuePanel[0]);
            return element;
        }

        InterfacePart Part(BaseAlignment alignment, params InterfaceElement[] elements)
        {
            var part = Ui("part").AddComponent<InterfacePart>();
            SetField(part, "m_Alignment", alignment);
            SetField(part, "m_AllParts", elements.ToList());
            return part;
        }

        static InterfaceTypeCollection Collection(string nameSpace, params string[] names)
        {
            var collection = new InterfaceTypeCollection();
            SetField(collection, "m_Interfaces", names.ToList());
            SetField(collection, "m_Namespace", nameSpace);
            return collection;
        }

        static Vector2 At(Component c) => ((RectTransform)c.transform).anchoredPosition;

        [Fact]
        public void ControllerShowsTheNamedDefaultInterfacesHidesAllAndLocks()
        {
            var top = Element<TopInterfacePanel>(0, new Vector2(800, 100));
            var menu = Element<MenuInterfacePart>(0, new Vector2(200, 80));
            var settings = Element<SettingsInterfacePart>(1, new Vector2(200, 60));
            var controller = Ui("interfaces").AddComponent<InterfaceController>();
            SetField(controller, "m_Parts", new List<InterfacePart> { Part(BaseAlignment.Top, top), Part(BaseAlignment.Bottom, menu, settings) });
            var names = Collection("Interfaces.Level", "Interfaces.Level.TopInterfacePanel", "Interfaces.Level.MenuInterfacePart", "Interfaces.NoSuchPanel", "Interfaces.Level.SettingsInterfacePart");
            SetField(controller, "m_DefaultInterfaceStatement", names);
            // GetInterfaces keeps one slot per name, with null for a name that resolves to no
            // type, while GetInterfaceTypes leaves unresolved names out.
            Assert.Equal(new[] { typeof(TopInterfacePanel), typeof(MenuInterfacePart), null, typeof(SettingsInterfacePart) }, names.GetInterfaces());
            Assert.Equal(new[] { typeof(MenuInterfacePart), typeof(SettingsInterfacePart), typeof(TopInterfacePanel) }, names.GetInterfaceTypes().OrderBy(t => t.Name));
            var elements = new InterfaceElement[] { top, menu, settings };
            // Initilize starts every element hidden.
            controller.Initilize();
            Assert.All(elements, e => Assert.False(e.gameObject.activeSelf));

            // Within 0.25 s each element is in place and fully opaque.
            controller.SetDefaultStatement();
            // each slides in from above its place, fading in
            Assert.Equal((new Vector2(0, 200), 0f), (At(menu), menu.GetComponent<CanvasGroup>().alpha));
            Play(0.25f);
            Assert.All(elements, e => Assert.True(e.gameObject.activeSelf && e.GetComponent<CanvasGroup>().alpha == 1f));
            // the bottom part stacks upwards by order
            Assert.Equal((Vector2.zero, Vector2.zero, new Vector2(0, 80)), (At(top), At(menu), At(settings)));

            // Top is alone in its part at zero, and settings, order 1, sits on menu's 80 height.
            // Hiding moves each element 200 up from its place: menu from 0 to 200 and settings
            // from 80 to 280.
            controller.HideAll();
            Play(0.25f);
            Assert.All(elements, e => Assert.False(e.gameObject.activeSelf));
            Assert.Equal((new Vector2(0, 200), new Vector2(0, 280)), (At(menu), At(settings)));

            // While locked, SetActiveInterfaces returns false and SetDefaultStatement changes
            // nothing; after unlocking, only the named type is shown.
            controller.LockInterface(true);
            Assert.False(controller.SetActiveInterfaces(typeof(MenuInterfacePart)));
            controller.SetDefaultStatement();
            Play(0.25f);
            Assert.False(menu.gameObject.activeSelf);
            controller.LockInterface(false);
            Assert.True(controller.SetActiveInterfaces(typeof(MenuInterfacePart)));
            Play(0.25f);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(settings.gameObject.activeSelf || top.gameObject.activeSelf);

            // a copy of an initialized controller, as a saved scene holds it, initializes its parts
            UnityEngine.Object.Instantiate(controller).Initilize();
            Assert.False(menu.gameObject.activeSelf);
        }

        [Fact]
        public void PartStacksTheVisibleByOrderAndSlidesThemAsTheSetChanges()
        {
            // In a right-aligned part, visible elements line up leftward from 0 by order, each
            // shifted by the widths of those before it: settings is 50, top 100 and menu 150 wide.
            var settings = Element<SettingsInterfacePart>(0, new Vector2(50, 40), BaseAlignment.Right);
            var top = Element<TopInterfacePanel>(1, new Vector2(100, 40));
            var menu = Element<MenuInterfacePart>(2, new Vector2(150, 40));
            var part = Part(BaseAlignment.Right, menu, top, settings);
            part.Initilize();

            part.SetActiveInterfaces(typeof(MenuInterfacePart), typeof(TopInterfacePanel));
            Play(0.25f);
            // With settings hidden, top (order 1) comes first at 0 and menu follows at -100.
            Assert.Equal((new Vector2(0, 0), new Vector2(-100, 0)), (At(top), At(menu)));
            Assert.False(settings.gameObject.activeSelf);

            // one before them joins: it comes in from its own side, they slide along
            part.ViewAll();
            // Settings starts 200 to the right of its place, on the side it hides to.
            Assert.Equal(new Vector2(200, 0), At(settings));
            Play(0.1f);
            // 0.1 s in, menu is partway from -100 to -150.
            Assert.InRange(At(menu).x, -149f, -101f);
            Play(0.15f);
            // Settings ends at 0, top at -50, and menu at -50 - 100 = -150.
            Assert.Equal((Vector2.zero, new Vector2(-50, 0), new Vector2(-150, 0)), (At(settings), At(top), At(menu)));

            // Dropping top closes the gap, and menu moves up to -50 beside settings.
            part.SetActiveInterfaces(typeof(SettingsInterfacePart), typeof(MenuInterfacePart));
            Play(0.25f);
            Assert.False(top.gameObject.activeSelf);
            Assert.Equal((Vector2.zero, new Vector2(-50, 0)), (At(settings), At(menu)));
            Assert.True(menu.gameObject.activeSelf && settings.gameObject.activeSelf);
        }

        [Fact]
        public void ViewValuePanelShowsAndHidesItsButton()
        {
            var panel = Ui("panel").AddComponent<ValuePanel>();
            var button = Ui("button").AddComponent<Button>();
            var text = (RectTransform)Ui("text").transform;
            var fade = panel.gameObject.AddComponent<CanvasGroup>();
            SetField(panel, "m_Button", button);
            SetField(panel, "m_ValueTextRect", text);
            SetField(panel, "m_SlideText", true);
            SetField(panel, "m_TextStartPos", new Vector2(10, 0));
            SetField(panel, "m_TextEndPos", new Vector2(60, 0));
            SetField(panel, "m_FadeGroup", fade);
            // Initilize shows the panel, with alpha 1 and the text at its start position.
            panel.Initilize();
            Assert.Equal((1f, new Vector2(10, 0)), (fade.alpha, text.anchoredPosition));

            // Hiding fades alpha out and slides the text from 10 to 60 over about 0.25 s; the
            // button stays interactable until the hide ends.
            panel.HideButton();
            Play(0.1f);
            Assert.True(button.interactable);
            Assert.InRange(fade.alpha, 0.3f, 0.7f);
            Play(0.15f);
            Assert.Equal((0f, new Vector2(60, 0), false), (fade.alpha, text.anchoredPosition, button.interactable));

            // Showing makes the button interactable at once, before the fade-in completes.
            panel.ShowButton();
            Assert.True(button.interactable);
            Play(0.25f);
            Assert.Equal((1f, new Vector2(10, 0)), (fade.alpha, text.anchoredPosition));

            // The immediate forms set the end state without a tween.
            panel.HideButtonImmediately();
            Assert.Equal((0f, new Vector2(60, 0)), (fade.alpha, text.anchoredPosition));
            panel.ShowButtonImmediately();
            Assert.Equal((1f, new Vector2(10, 0)), (fade.alpha, text.anchoredPosition));

            // a panel hidden for good stays hidden
            SetField(panel, "m_PermanentHide", true);
            // Re-initializing with m_PermanentHide set hides the panel, and neither show call
            // brings it back.
            panel.Initilize();
            panel.ShowButton();
            panel.ShowButtonImmediately();
            Play(0.25f);
            Assert.Equal((0f, new Vector2(60, 0)), (fade.alpha, text.anchoredPosition));
        }
    }
}
