using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    /// <summary>
    /// Splits a SymbolLink address formula (e.g. "sym + STRUCT{UINT8 + INT16(4)[2]}[0]") into tokens.
    /// Only the terminals the parser expects at the current position are tried (longest match wins),
    /// whitespace is skipped and collected in <see cref="Skipped"/>.
    /// </summary>
    internal class Scanner
    {
        /// <summary>
        /// \G anchors each pattern at the offset passed to Match, so a pattern can never skip
        /// ahead. SYMBOL takes everything up to whitespace or '+', braces included.
        /// </summary>
        private static readonly Dictionary<TokenType, Regex> Patterns = new Dictionary<TokenType, Regex>
        {
            { TokenType.SYMBOL, new Regex(@"\G[^\s\+]+") },
            { TokenType.ARRAYSIZE, new Regex(@"\G\(\d+\)") },
            { TokenType.SELECTION, new Regex(@"\G\[\d+\]") },
            { TokenType.STRUCT, new Regex(@"\GSTRUCT(?!\w)") },
            { TokenType.OPENING, new Regex(@"\G\{") },
            { TokenType.CLOSING, new Regex(@"\G\}") },
            { TokenType.BASETYPE, new Regex(@"\G(BOOL|FLOAT32|FLOAT64|[SU]?INT(8|16|32|64)|POINTER32)(?!\w)") },
            { TokenType.PLUS, new Regex(@"\G\+") },
        };

        private static readonly Regex Whitespace = new Regex(@"\G\s+");

        // text of an error token: a word or a single other character
        private static readonly Regex Unknown = new Regex(@"\G(\w+|\S)");

        private string input;
        private int position;

        public List<Token> Skipped;

        public void Init(string input)
        {
            this.input = input ?? string.Empty;
            position = 0;
            Skipped = new List<Token>();
        }

        /// <summary>
        /// Returns an empty token of the given (nonterminal) type at the start of the next token.
        /// </summary>
        public Token GetToken(TokenType type)
        {
            // Passes null so that whitespace is neither recorded in Skipped nor consumed.
            var start = SkipWhitespace(null);
            return new Token(start, start) { Type = type };
        }

        /// <summary>
        /// Returns the next token without consuming it.
        /// </summary>
        public Token LookAhead(params TokenType[] expected)
        {
            return Read(expected, null);
        }

        /// <summary>
        /// Returns and consumes the next token; skipped whitespace is added to <see cref="Skipped"/>.
        /// </summary>
        public Token Scan(params TokenType[] expected)
        {
            var token = Read(expected, Skipped);
            // Only Scan moves the position, so any number of LookAhead calls leave the input
            // unchanged.
            position = token.EndPos;
            return token;
        }

        private Token Read(TokenType[] expected, List<Token> skipped)
        {
            var start = SkipWhitespace(skipped);
            // At end of input EOF is returned whatever types were expected.
            if (start >= input.Length)
            {
                return new Token(start, start) { Type = TokenType.EOF };
            }

            Token token = null;
            foreach (var type in expected)
            {
                Regex pattern;
                if (!Patterns.TryGetValue(type, out pattern))
                {
                    continue;
                }
                var match = pattern.Match(input, start);
                // Only a strictly longer match replaces the current one, so on equal length the
                // type listed first in expected wins.
                if (match.Success && (token == null || match.Length > token.Length))
                {
                    token = new Token(start, start + match.Length) { Type = type, Text = match.Value };
                }
            }

            if (token == null)
            {
                // Whitespace has already been skipped and start is inside the input, so this
                // always matches at least one character. An error token therefore has a non-empty
                // text and range.
                var match = Unknown.Match(input, start);
                token = new Token(start, start + match.Length) { Type = TokenType._UNDETERMINED_, Text = match.Value };
            }
            return token;
        }

        private int SkipWhitespace(List<Token> skipped)
        {
            var match = Whitespace.Match(input, position);
            if (!match.Success)
            {
                return position;
            }
            if (skipped != null)
            {
                skipped.Add(new Token(position, position + match.Length) { Type = TokenType.WHITESPACE, Text = match.Value });
            }
            return position + match.Length;
        }
    }
}
