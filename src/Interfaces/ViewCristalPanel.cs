/*
 * Panel for the Cristal currency; clicks and invalid trades do nothing here.
 */
using DataManagement;

namespace Interfaces
{
    public class ViewCristalPanel : CurrencyViewPanel<Currency.Cristal>
    {
        protected override void OnButtonClick()
        {
        }

        protected override void OnInvalidTrade(int try_spend, string message)
        {
        }
    }
}
