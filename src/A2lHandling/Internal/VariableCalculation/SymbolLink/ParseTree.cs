/*
 * Serves as the root of a parse result: a node whose token is typed Start with the text Root, plus
 * the error list and the tokens the scanner skipped. PrintTree writes each node's Text on its own
 * line, indented two spaces per depth level, and Eval evaluates the first child.
 */
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    [Serializable]
    internal class ParseTree : ParseNode
    {
        public ParseErrors Errors;
        public List<Token> Skipped;

        public ParseTree() : base(new Token(), "ParseTree")
        {
            // The root's own token is marked Start, so Eval on the root itself would go to
            // EvalStart.
            Token.Type = TokenType.Start; 
            Token.Text = "Root";
            Errors = new ParseErrors();
        }

        public string PrintTree()
        {
            var sb = new System.Text.StringBuilder();
            var indent = 0;

            PrintNode(sb, this, indent);

            return sb.ToString();
        }

        private void PrintNode(System.Text.StringBuilder sb, ParseNode node, int indent)
        {
            var indentStr = "".PadLeft(indent, ' ');
            sb.Append(indentStr);
            sb.AppendLine(node.Text);
            foreach (var child in node.Nodes)
            {
                PrintNode(sb, child, indent + 2);
            }
        }

        /// <summary>
        /// Nodes[0] is the Start node that Parser adds, so Parse must have run on this tree first;
        /// otherwise the index throws.
        /// </summary>
        public object Eval(params object[] paramlist)
        {
            return Nodes[0].Eval(this, paramlist);
        }

    }    
}
