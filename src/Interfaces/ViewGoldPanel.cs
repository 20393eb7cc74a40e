/*
 * Panel for the Gold currency; clicks and invalid trades do nothing.
 */
using DataManagement;

namespace Interfaces
{
    public class ViewGoldPanel : CurrencyViewPanel<Currency.Gold>
    {
        protected override void OnButtonClick()
        {
        }

        protected override void OnInvalidTrade(int try_spend, string message)
        {
        }
    }
}
