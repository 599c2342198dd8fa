using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    /// <summary>
    /// A terminal read by the scanner, or the range covered by a nonterminal of the parse tree.
    /// </summary>
    [Serializable]
    internal class Token
    {
        public Token() : this(0, 0)
        {
        }

        public Token(int startPos, int endPos)
        {
            StartPos = startPos;
            EndPos = endPos;
            Text = string.Empty;
        }

        public TokenType Type { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Character offsets into the scanned input. EndPos is exclusive, so Length is EndPos -
        /// StartPos.
        /// </summary>
        public int StartPos { get; private set; }

        public int EndPos { get; private set; }

        public int Length
        {
            get { return EndPos - StartPos; }
        }

        /// <summary>
        /// Widens this token's range so that it also covers the given token.
        /// </summary>
        public void UpdateRange(Token token)
        {
            // The range only ever grows. Example: [4,4) updated with [4,5) and then [6,11) becomes
            // [4,11).
            if (token.StartPos < StartPos)
            {
                StartPos = token.StartPos;
            }
            if (token.EndPos > EndPos)
            {
                EndPos = token.EndPos;
            }
        }

        public override string ToString()
        {
            // Tokens with empty text, such as EOF, print only their type.
            return string.IsNullOrEmpty(Text)
                ? Type.ToString()
                : Type + " '" + Text + "'";
        }
    }
}
