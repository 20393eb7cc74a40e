/*
 * Panel for the Pizza currency. Its count label is rebuilt with the same steps as the base panel,
 * reached through the CountText property because the base field is private. Clicks and invalid
 * trades do nothing.
 */
using DataManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Interfaces
{
    public class ViewPizzaPanel : CurrencyViewPanel<Currency.Pizza>
    {
        [SerializeField] private Text m_EarningsText;

        protected override void OnButtonClick()
        {
        }

        public override void SetCurrencyCountLable(int count)
        {
            if (CountText)
            {
                CountText.text = count.ToString();
                CountText.SetLayoutDirty();
                // Rebuilds every ancestor's layout right away so containers fit the new text in
                // the same frame.
                for (var current_parent = transform; current_parent; current_parent = current_parent.parent)
                {
                    var rect = current_parent.GetComponent<RectTransform>();
                    LayoutRebuilder.MarkLayoutForRebuild(rect);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
                }

                Canvas.ForceUpdateCanvases();
            }
        }

        protected override void OnInvalidTrade(int try_spend, string message)
        {
        }
    }
}
