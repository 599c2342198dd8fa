/*
 * Holds one parse failure's message, numeric code and location (line, column, position, length)
 * behind read-only properties, and ParseErrors collects them in a list for a parse tree. The
 * node-based constructor takes the location from the node's token.
 */
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    [Serializable]
    internal class ParseErrors : List<ParseError>
    {
    }

    [Serializable]
    internal class ParseError
    {
        private string message;
        private int code;
        private int line;
        private int col;
        private int pos;
        private int length;

        public int Code { get { return code; } }
        public int Line { get { return line; } }
        public int Column { get { return col; } }
        public int Position { get { return pos; } }
        public int Length { get { return length; } }

        public string Message { get { return message; } }

        /// <summary>
        /// The parameterless constructor leaves Message null and every number at 0.
        /// </summary>
        public ParseError() { }

        /// <summary>
        /// Line is always 0 here, and both column and position get the token's start offset, so
        /// Column and Position report the same value. The node must not be null.
        /// </summary>
        public ParseError(string message, int code, ParseNode node)
            : this(message, code, 0, node.Token.StartPos, node.Token.StartPos, node.Token.Length)
        {
            
        }

        public ParseError(string message, int code, int line, int col, int pos, int length)
        {
            this.message = message;
            this.code = code;
            this.line = line;
            this.col = col;
            this.pos = pos;
            this.length = length;
        }
    }

}
