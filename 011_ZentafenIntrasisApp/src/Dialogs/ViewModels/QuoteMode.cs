/*
 * Quoting styles for names in expressions, including three square-bracket variants.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum QuoteMode
    {
        None,
        SingleQuote,
        DoubleQuotes,
        SquareBrackets,
        SquareBracketsAdvanced,
        SquareBracketsFolded
    }
}
