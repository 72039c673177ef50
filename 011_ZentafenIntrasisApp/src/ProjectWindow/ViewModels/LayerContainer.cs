/*
 * Pairs a map layer with a symbol attribute record so the project window can bind to the symbol's
 * icon and current text. Equality depends on values rather than instances: the layer's unique ID,
 * the symbol text and the value symbol's value, so separately created symbol objects with matching
 * values compare equal. Refresh raises change notifications so bound views re-read both
 * properties. TextWrapInfo carries an indexed text and its wrapped lines.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using System;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// ワードラップ情報を保持するクラス。
    /// </summary>
    public class TextWrapInfo
    {
        public TextWrapInfo(int index, string fullText, List<string> lines)
        {
            Index = index;
            FullText = fullText;
            Lines = lines;
        }

        /// <summary>
        /// シンボルテキストの位置を表わすインデックス。
        /// </summary>
        public int Index { get; }
        /// <summary>
        /// ワードラップなしの完全なテキスト。
        /// </summary>
        public string FullText { get; }
        /// <summary>
        /// ワードラップされたテキストの行リスト。
        /// </summary>
        public List<string> Lines { get; }
    }

    [System.Diagnostics.DebuggerDisplay("SymbolText: {Symbol.CurrentSymbolText}, " +
    "LayerType: {Layer.InternalLayerType}")]
    public class LayerContainer : BaseViewModel, IEquatable<LayerContainer>
    {
        public LayerContainer(ILayer layer, SymbolInfoEx symbol)
        {
            Layer = layer;
            Symbol = symbol;

            // Writes into the passed-in symbol object, so every new container starts by showing
            // SymbolText, replacing whatever current text that symbol held.
            Symbol.CurrentSymbolText = Symbol.SymbolText;
        }

        /// <summary>
        /// Refresh passes these names to OnPropertyChanged, so they must stay equal to the Symbol
        /// and CurrentSymbolText property names.
        /// </summary>
        public static string SymbolProperty { get; } = "Symbol";
        public static string CurrentSymbolTextProperty { get; } = "CurrentSymbolText";

        /// <summary>
        /// レイヤ。
        /// </summary>
        public ILayer Layer { get; }
        /// <summary>
        /// シンボル属性。
        /// </summary>
        public SymbolInfoEx Symbol { get; }
        /// <summary>
        /// シンボル属性アイコン。
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource SymbolIcon { get { return Symbol.SymbolIcon; } }
        /// <summary>
        /// シンボル属性の文字列を指すプロパティ。
        /// </summary>
        public string CurrentSymbolText { get { return Symbol.CurrentSymbolText; } }

        public bool Equals(LayerContainer other)
        {
            if (other is null)
            {
                return false;
            }

            // 同じプロパティを持つ場合にtrueを返すようにしているが、Symbolは別のインスタンスを持つ
            // オブジェクトを比較しても、プロパティの値が同じであれば同じ値として扱う

            if (Layer.UniqueId == other.Layer.UniqueId && Symbol.SymbolText == other.Symbol.SymbolText)
            {
                // When both value symbols are null this compares null with null and counts as
                // equal, and when only one is null the items differ.
                if (Symbol.ValueSymbol?.Value != other.Symbol.ValueSymbol?.Value)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a LayerContainer becomes null here, so the typed Equals
            // returns false.
            var other = obj as LayerContainer;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            var hc = new HashCode();
            hc.Add(Layer?.UniqueId ?? "");
            // The hash uses the symbol text, which equality also compares, so equal items with
            // distinct symbol instances hash alike.
            hc.Add(Symbol.SymbolText);

            return hc.ToHashCode();
        }

        public override string ToString()
        {
            // Shows the current text, which can differ from the SymbolText that equality compares.
            return Symbol.CurrentSymbolText;
        }

        public void Refresh()
        {
            OnPropertyChanged(SymbolProperty);

            OnPropertyChanged(CurrentSymbolTextProperty);
        }
    }
}
