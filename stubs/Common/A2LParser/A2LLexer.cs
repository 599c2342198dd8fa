// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): the tokenizer
// of the small real A2L parser. It knows /* */ and // comments, quoted strings with backslash escapes, numbers
// (decimal, 0x hex, floats), identifiers, /begin and /end; any other character is a single-character token
// (such characters only occur in skipped parts like A2ML).
namespace torneTec.Common.VariableFramework.A2LParser.Internal
{
    internal enum TokenKind
    {
        EndOfFile,
        Begin,
        End,
        Identifier,
        String,
        Number,
        Other
    }

    internal readonly struct Token
    {
        public Token(TokenKind kind, string text, int line, int column)
        {
            Kind = kind;
            Text = text;
            Line = line;
            Column = column;
        }

        public TokenKind Kind { get; }

        public string Text { get; }

        public int Line { get; }

        public int Column { get; }

        public override string ToString()
        {
            switch (Kind)
            {
                case TokenKind.EndOfFile:
                    return "end of file";
                case TokenKind.Begin:
                    return "'/begin'";
                case TokenKind.End:
                    return "'/end'";
                case TokenKind.String:
                    return "string \"" + Text + "\"";
                default:
                    return "'" + Text + "'";
            }
        }
    }

    internal sealed class A2LSyntaxException : Exception
    {
        public A2LSyntaxException(ParserMessageCode code, int line, int column, string message)
            : base(message)
        {
            Code = code;
            Line = line;
            Column = column;
        }

        public ParserMessageCode Code { get; }

        public int Line { get; }

        public int Column { get; }
    }

    internal sealed class A2LLexer
    {
        private readonly string text;
        private int position;
        private int line = 1;
        private int lineStart;
        private Token? peeked;

        public A2LLexer(string text)
        {
            this.text = text;
        }

        private int Column => position - lineStart + 1;

        public Token Peek()
        {
            if (peeked == null)
            {
                peeked = ReadToken();
            }

            return peeked.Value;
        }

        public Token Next()
        {
            Token token = Peek();
            peeked = null;
            return token;
        }

        private Token ReadToken()
        {
            SkipWhitespaceAndComments();
            if (position >= text.Length)
            {
                return new Token(TokenKind.EndOfFile, string.Empty, line, Column);
            }

            int startLine = line;
            int startColumn = Column;
            int start = position;
            char c = text[position];
            if (c == '"')
            {
                return ReadString(startLine, startColumn);
            }

            if (c == '/' && char.IsLetter(CharAt(position + 1)))
            {
                position++;
                while (char.IsLetter(CharAt(position)))
                {
                    position++;
                }

                string directive = text.Substring(start, position - start);
                switch (directive)
                {
                    case "/begin":
                        return new Token(TokenKind.Begin, directive, startLine, startColumn);
                    case "/end":
                        return new Token(TokenKind.End, directive, startLine, startColumn);
                    default:
                        throw new A2LSyntaxException(ParserMessageCode.UnexpectedToken, startLine, startColumn, $"Unsupported directive '{directive}'");
                }
            }

            if (IsIdentifierStart(c))
            {
                while (IsIdentifierPart(CharAt(position)))
                {
                    position++;
                }

                return new Token(TokenKind.Identifier, text.Substring(start, position - start), startLine, startColumn);
            }

            if (char.IsDigit(c) || ((c == '+' || c == '-' || c == '.') && IsDigitOrDotDigit(position + 1)))
            {
                return ReadNumber(startLine, startColumn);
            }

            position++;
            return new Token(TokenKind.Other, c.ToString(), startLine, startColumn);
        }

        private void SkipWhitespaceAndComments()
        {
            while (position < text.Length)
            {
                char c = text[position];
                if (c == '\n')
                {
                    position++;
                    line++;
                    lineStart = position;
                }
                else if (char.IsWhiteSpace(c) || c == '\uFEFF')
                {
                    position++;
                }
                else if (c == '/' && CharAt(position + 1) == '*')
                {
                    int startLine = line;
                    int startColumn = Column;
                    int end = text.IndexOf("*/", position + 2, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        throw new A2LSyntaxException(ParserMessageCode.UnterminatedComment, startLine, startColumn, "Comment '/*' is not closed by '*/'");
                    }

                    AdvanceTo(end + 2);
                }
                else if (c == '/' && CharAt(position + 1) == '/')
                {
                    while (position < text.Length && text[position] != '\n')
                    {
                        position++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private Token ReadString(int startLine, int startColumn)
        {
            var value = new System.Text.StringBuilder();
            position++;
            while (true)
            {
                if (position >= text.Length)
                {
                    throw new A2LSyntaxException(ParserMessageCode.UnterminatedString, startLine, startColumn, "String is not closed by '\"'");
                }

                char c = text[position];
                if (c == '"')
                {
                    position++;
                    return new Token(TokenKind.String, value.ToString(), startLine, startColumn);
                }

                if (c == '\\' && position + 1 < text.Length)
                {
                    char escaped = text[position + 1];
                    value.Append(escaped == 'n' ? '\n' : escaped == 't' ? '\t' : escaped == 'r' ? '\r' : escaped);
                    AdvanceTo(position + 2);
                    continue;
                }

                value.Append(c);
                AdvanceTo(position + 1);
            }
        }

        private Token ReadNumber(int startLine, int startColumn)
        {
            int start = position;
            if (text[position] == '+' || text[position] == '-')
            {
                position++;
            }

            if (text[position] == '0' && (CharAt(position + 1) == 'x' || CharAt(position + 1) == 'X') && Uri.IsHexDigit(CharAt(position + 2)))
            {
                position += 2;
                while (Uri.IsHexDigit(CharAt(position)))
                {
                    position++;
                }
            }
            else
            {
                SkipDigits();
                if (CharAt(position) == '.')
                {
                    position++;
                    SkipDigits();
                }

                int exponent = position;
                if (CharAt(position) == 'e' || CharAt(position) == 'E')
                {
                    position++;
                    if (CharAt(position) == '+' || CharAt(position) == '-')
                    {
                        position++;
                    }

                    if (char.IsDigit(CharAt(position)))
                    {
                        SkipDigits();
                    }
                    else
                    {
                        position = exponent;
                    }
                }
            }

            if (IsIdentifierPart(CharAt(position)))
            {
                while (IsIdentifierPart(CharAt(position)))
                {
                    position++;
                }

                throw new A2LSyntaxException(ParserMessageCode.InvalidField, startLine, startColumn, $"Invalid number '{text.Substring(start, position - start)}'");
            }

            return new Token(TokenKind.Number, text.Substring(start, position - start), startLine, startColumn);
        }

        private void SkipDigits()
        {
            while (char.IsDigit(CharAt(position)))
            {
                position++;
            }
        }

        /// <summary>Moves to the given position, counting the line breaks passed.</summary>
        private void AdvanceTo(int target)
        {
            for (; position < target; position++)
            {
                if (text[position] == '\n')
                {
                    line++;
                    lineStart = position + 1;
                }
            }
        }

        private char CharAt(int index) => index < text.Length ? text[index] : '\0';

        private bool IsDigitOrDotDigit(int index) => char.IsDigit(CharAt(index)) || (CharAt(index) == '.' && char.IsDigit(CharAt(index + 1)));

        private static bool IsIdentifierStart(char c) => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_';

        private static bool IsIdentifierPart(char c) => IsIdentifierStart(c) || (c >= '0' && c <= '9') || c == '.' || c == '[' || c == ']';
    }
}
