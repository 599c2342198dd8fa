/*
 * Parses a formula by recursive descent using the grammar Start = SYMBOL Expr* EOF, Expr = PLUS?
 * (Struct | BASETYPE) ARRAYSIZE? SELECTION?, and Struct = STRUCT OPENING Expr+ CLOSING. Each Parse
 * method creates a node for its rule, adds it to the parent, and uses LookAhead to choose optional
 * or repeated parts and Scan to consume the required ones. Every scanned token is added as a child
 * even when its type is wrong. In that case an error is recorded and the method returns early,
 * skipping the rest of its rule and its parent range update. The scanner and the current tree are
 * shared fields, so a Parser handles one parse at a time.
 */
using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    internal class Parser
    {
        private Scanner scanner;
        private ParseTree tree;

        public Parser(Scanner scanner)
        {
            this.scanner = scanner;
        }

        public ParseTree Parse(string input)
        {
            // Each call with only a string gets a fresh tree, so earlier errors and nodes do not
            // carry over.
            tree = new ParseTree();
            return Parse(input, tree);
        }

        /// <summary>
        /// With a supplied tree, the new Start node and any errors are appended to what the tree
        /// already holds.
        /// </summary>
        public ParseTree Parse(string input, ParseTree tree)
        {
            scanner.Init(input);
            this.tree = tree;
            ParseStart(tree);
            // The skipped tokens are read after parsing, once the scanner has run over the whole
            // input.
            tree.Skipped = scanner.Skipped;
            return tree;
        }

        private void ParseStart(ParseNode parent)
        {
            // The Start node's token comes from the scanner, and its range is updated from each
            // token consumed below.
            var node = parent.CreateNode(scanner.GetToken(TokenType.Start), "Start");
            parent.Nodes.Add(node);
            Token token;
            ParseNode child;
            token = scanner.Scan(TokenType.SYMBOL);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            // A missing leading symbol stops the parse here, so no Expr or EOF is read and the
            // root's range is not updated.
            if (token.Type != TokenType.SYMBOL)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.SYMBOL,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                // error
                return;
            }
            // Loops while the next token can begin an Expr (an optional PLUS, then STRUCT or
            // BASETYPE). Zero Exprs is valid, leaving a bare symbol.
            token = scanner.LookAhead(TokenType.PLUS, TokenType.STRUCT, TokenType.BASETYPE);
            while (token.Type == TokenType.PLUS || token.Type == TokenType.STRUCT || token.Type == TokenType.BASETYPE) 
            {
                ParseExpr(node);
                token = scanner.LookAhead(TokenType.PLUS, TokenType.STRUCT, TokenType.BASETYPE);
            }
            // EOF is required after the Exprs, so any leftover token that cannot start an Expr is
            // reported here.
            token = scanner.Scan(TokenType.EOF);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.EOF)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.EOF,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            // Reached only on success, which widens the root's range to cover the Start node.
            parent.Token.UpdateRange(node.Token);
        }

        private void ParseExpr(ParseNode parent)
        {
            // Every Expr node is added to its parent before any token is read, so even a failed
            // Expr appears in the tree.
            var node = parent.CreateNode(scanner.GetToken(TokenType.Expr), "Expr");
            parent.Nodes.Add(node);
            Token token;
            ParseNode child;
            // The leading PLUS is optional, which allows the first Expr inside a struct body to
            // start directly with STRUCT or BASETYPE.
            token = scanner.LookAhead(TokenType.PLUS);
            if (token.Type == TokenType.PLUS) {
            token = scanner.Scan(TokenType.PLUS);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.PLUS)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.PLUS,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            }
            // Exactly one of a nested struct or a base type must follow.
            token = scanner.LookAhead(TokenType.STRUCT, TokenType.BASETYPE);
            switch (token.Type)
            {
                case TokenType.STRUCT:
                    ParseStruct(node);
                    break;
                case TokenType.BASETYPE:
                    token = scanner.Scan(TokenType.BASETYPE);
                    child = node.CreateNode(token, token.ToString());
                    node.Token.UpdateRange(token);
                    node.Nodes.Add(child);
                    if (token.Type != TokenType.BASETYPE)
                    {
                        tree.Errors.Add(new ParseError(
                            "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.BASETYPE,
                            4097, 0, token.StartPos, token.StartPos, token.Length));
                            // error
                        return;
                    }
                    break;
                // Unlike the other errors, this one uses code 2 and does not return, so the
                // optional array size and selection below are still tried.
                default:
                    tree.Errors.Add(new ParseError(
                            "Unexpected token '" + token.Text.Replace("\n", "") + "' found.",
                            2, 0, token.StartPos, token.StartPos, token.Length));
                            // error
                    break;
            }
            // The array size is optional and is only recognised before the selection, so a
            // SELECTION followed by ARRAYSIZE leaves the ARRAYSIZE to the caller's next lookahead.
            token = scanner.LookAhead(TokenType.ARRAYSIZE);
            if (token.Type == TokenType.ARRAYSIZE) {
            token = scanner.Scan(TokenType.ARRAYSIZE);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.ARRAYSIZE)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.ARRAYSIZE,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            }
            token = scanner.LookAhead(TokenType.SELECTION);
            if (token.Type == TokenType.SELECTION) {
            token = scanner.Scan(TokenType.SELECTION);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.SELECTION)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.SELECTION,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            }
            // Widens the parent's range only when the whole Expr succeeded.
            parent.Token.UpdateRange(node.Token);
        }

        private void ParseStruct(ParseNode parent)
        {
            // ParseExpr calls this only after a lookahead showed STRUCT, so the STRUCT scan below
            // normally matches.
            var node = parent.CreateNode(scanner.GetToken(TokenType.Struct), "Struct");
            parent.Nodes.Add(node);
            Token token;
            ParseNode child;
            token = scanner.Scan(TokenType.STRUCT);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.STRUCT)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.STRUCT,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            // The opening token must directly follow STRUCT.
            token = scanner.Scan(TokenType.OPENING);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.OPENING)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.OPENING,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            // A do-while, so at least one Expr is parsed. For an empty body, ParseExpr finds
            // neither STRUCT nor BASETYPE and records a code 2 error, then CLOSING is scanned.
            // Nested structs recurse through ParseExpr back into this method.
            do
            {
                ParseExpr(node);
                token = scanner.LookAhead(TokenType.PLUS, TokenType.STRUCT, TokenType.BASETYPE);
            } while (token.Type == TokenType.PLUS || token.Type == TokenType.STRUCT || token.Type == TokenType.BASETYPE);
            // Anything other than the closing token after the last component records an error, and
            // the struct's range is not passed to the parent.
            token = scanner.Scan(TokenType.CLOSING);
            child = node.CreateNode(token, token.ToString());
            node.Token.UpdateRange(token);
            node.Nodes.Add(child);
            if (token.Type != TokenType.CLOSING)
            {
                tree.Errors.Add(new ParseError(
                    "Unexpected token '" + token.Text.Replace("\n", "") + "' found. Expected " + TokenType.CLOSING,
                    4097, 0, token.StartPos, token.StartPos, token.Length));
                    // error
                return;
            }
            parent.Token.UpdateRange(node.Token);
        }
    }
}
