/*
 * Base for panels that show one currency's count and react to changes in it. Initilize writes the
 * current count, subscribes to the currency's change and invalid-trade events, and installs a
 * fresh click event that calls OnButtonClick. OnDestroy removes both subscriptions. A change of
 * more than one is animated over half a second through a CTween, and the previous count tween is
 * destroyed first so that only one tween drives the label.
 */
using CorouTween;
using DataManagement;
using Isometric.Extentions;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Interfaces
{
    public abstract class CurrencyViewPanel<T> : ViewValuePanel where T : Currency
    {
        [SerializeField] private Text m_CountText;

        public Text CountText => m_CountText;
        /// <summary>
        /// Looked up through CurrencyDataManager.Data on every access; nothing is cached here.
        /// </summary>
        public T CurrencyData => CurrencyDataManager.Data.GetCurrency<T>();
        protected Guid m_CountChangeTweenID;

        public virtual void SetCurrencyCountLable(int count)
        {
            if (m_CountText)
            {
                m_CountText.text = count.ToString();
                m_CountText.SetLayoutDirty();
                // Walks from this object up to the root and rebuilds each layout immediately, so
                // containers resize to the new text width in the same frame.
                for (var current_parent = transform; current_parent; current_parent = current_parent.parent)
                {
                    var rect = current_parent.GetComponent<RectTransform>();
                    LayoutRebuilder.MarkLayoutForRebuild(rect);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
                }

                Canvas.ForceUpdateCanvases();
            }
        }

        public override void Initilize()
        {
            base.Initilize();
            SetCurrencyCountLable(CurrencyData.Count);
            CurrencyData.OnCurrencyCountChange += OnCurrencyCountChange;
            CurrencyData.OnInvalidTrade += OnInvalidTrade;
            var on_click = new Button.ButtonClickedEvent();
            on_click.AddListener(OnButtonClick);
            // Assigning a new event object drops any listeners configured on the button
            // beforehand.
            m_Button.onClick = on_click;
        }

        protected virtual void OnCurrencyCountChange(int old_count, int new_count)
        {
            // Example: 10 to 11 sets the label directly, while 10 to 50 tweens from 10 to 50,
            // rounding each step.
            if (Mathf.Abs(old_count - new_count) > 1)
            {
                // Destroying the running tween stops an older animation from overwriting the label
                // after a newer change.
                CTween.Destroy(m_CountChangeTweenID);
                m_CountChangeTweenID = CTween.Play(() => old_count, (float val) => SetCurrencyCountLable(Mathf.RoundToInt(val)), new_count, 0.5F).SetEase(CTweenEase.EaseOutCirc).ID;

                return;
            }

            SetCurrencyCountLable(new_count);
        }

        protected virtual void OnDestroy()
        {
            CurrencyData.OnCurrencyCountChange -= OnCurrencyCountChange;
            CurrencyData.OnInvalidTrade -= OnInvalidTrade;
        }

        protected abstract void OnInvalidTrade(int try_spend, string message);

        protected abstract void OnButtonClick();
    }
}
