/*
 * Forms a tree of tokens in which each node holds a token, display text, a parent link and its own
 * child list. CreateNode builds a child already linked to this node, but the caller still has to
 * add it to Nodes. Eval dispatches on the token type: Start nodes go to the overridable EvalStart,
 * which by default returns a fixed message, and every other node returns its token text. GetValue
 * finds the n-th child of a given type, counting from zero, and evaluates it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    [Serializable]
    [XmlInclude(typeof (ParseTree))]
    internal class ParseNode
    {
        protected string text;
        
        protected List<ParseNode> nodes;

        /// <summary>
        /// Kept out of XML serialization, because writing the parent from each child would form a
        /// cycle back up the tree.
        /// </summary>
        [XmlIgnore]
        public ParseNode Parent;

        public Token Token;

        public List<ParseNode> Nodes
        {
            get { return nodes; }
        }

        [XmlIgnore]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Virtual so a subclass can return its own node type. The node is not added to Nodes here.
        /// </summary>
        public virtual ParseNode CreateNode(Token token, string text)
        {
            var node = new ParseNode(token, text);
            node.Parent = this;
            return node;
        }

        protected ParseNode(Token token, string text)
        {
            Token = token;
            this.text = text;
            nodes = new List<ParseNode>();
        }

        protected object GetValue(ParseTree tree, TokenType type, int index)
        {
            return GetValue(tree, type, ref index);
        }

        /// <summary>
        /// Counts down index for each child of the requested type and evaluates the child at which
        /// it drops below zero. Example: index 1 with children PLUS, BASETYPE, PLUS skips the first
        /// PLUS (index 0) and evaluates the second (index -1). If no such child exists, the result
        /// is null and the ref index has been lowered by the number of matches seen. A negative
        /// index returns null at once.
        /// </summary>
        protected object GetValue(ParseTree tree, TokenType type, ref int index)
        {
            object result = null;
            if (index < 0)
            {
                return result;
            }
            foreach (var node in nodes)
            {
                if (node.Token.Type == type)
                {
                    index = index - 1;
                    if (index < 0)
                    {
                        result = node.Eval(tree);
                        break;
                    }
                }
            }
            return result;
        }

        internal object Eval(ParseTree tree, params object[] paramlist)
        {
            object result = null;

            switch (Token.Type)
            {
                case TokenType.Start:
                    result = EvalStart(tree, paramlist);
                    break;
                default:
                    // terminal
                    result = Token.Text;
                    break;
            }

            return result;
        }

        protected virtual object EvalStart(ParseTree tree, params object[] paramlist)
        {
            return "Could not interpret input; no semantics implemented.";
        }
    }
}
