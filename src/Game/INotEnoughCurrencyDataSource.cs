/*
 * Supplies header and action text, a multi-option flag, and the delegate for a not-enough-currency
 * view.
 */
namespace Belsavel.Game
{
    public interface INotEnoughCurrencyDataSource
    {
        string HeaderText { get; }
        string RequiredActionText { get; }
        bool ShouldShowMultiOptionDescriptor { get; }
        INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate { get; }
    }
}
