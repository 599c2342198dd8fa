/*
 * Converts between an address formula and an XML type description in both directions.
 * GenerateTypeInfo parses the formula with Parser and Scanner and maps the Expr children of the
 * Start node to Typedef elements carrying BaseType, Width, Mark, SymbolName and nested Components.
 * If parsing fails, it instead returns a single Typedef with an Error attribute.
 * GenerateAdressFormula walks a Typedef document back into a formula: the symbol name, then " + "
 * and the type part. GetSymbolName reads the leading name with a regular expression, without
 * parsing.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
    /// <summary>
    /// Static class containing methods for converting complex type information into an address formula for SystemDesks SymbolLink
    /// </summary>
    public static class VariableCalculation
    {
        /// <summary>
        /// Captures everything from the start up to the first space or plus. For example, "abc +
        /// INT" gives "abc". An empty formula, or one starting with a space or plus, does not
        /// match.
        /// </summary>
        private static readonly Regex RegexSymbolName = new Regex(@"^([^ \+]+)");

        /// <summary>
        /// Extracts the symbol name at the beginning of the given address formula
        /// </summary>
        public static string GetSymbolName(string formula)
        {
            // Regex.Match throws ArgumentNullException if formula is null.
            var match =RegexSymbolName.Match(formula);
            return match.Success
                    ?   match.Groups[1].Value
                    :   null;
        }

        public static XmlDocument GenerateTypeInfo(string formula)
        {
            var doc=new XmlDocument();

            XmlElement node = null;

            var grammarTree = new Parser(new Scanner()).Parse(formula);
            if (grammarTree.Errors.Count > 0)
            {
                // Joins every error as "message (Column n); " into one string, so the caller gets
                // all errors, not just the first.
                string errorString = grammarTree.Errors.Aggregate("", (current, next) => current + $"{next.Message} (Column {next.Column}); ");

                node = doc.CreateElement("Typedef");
                node.SetAttribute("Error", errorString);
                doc.AppendChild(node);

                return doc;
            }

            var rootNode = grammarTree.Nodes.FirstOrDefault(child => child.Token.Type == TokenType.Start);

            var exprNodes = rootNode?.Nodes.Where(node => node.Token.Type == TokenType.Expr).ToList();

            // Several top-level Exprs are wrapped in a STRUCT Typedef, with one component Typedef
            // per Expr. For example, a symbol followed by two base types gives a STRUCT with two
            // Components children.
            if (exprNodes.Count > 1)
            {
                //Mehrere Komponenten -> Struct
                node = doc.CreateElement("Typedef");
                node.SetAttribute("BaseType", "STRUCT");
                doc.AppendChild(node);

                var components = GenerateComponentInfo(doc, exprNodes);
                node.AppendChild(components);
            }
            else if (exprNodes.Any())
            {
                node = GenerateSingleTypeInfo(doc, exprNodes.First());
                doc.AppendChild(node);
            }
            else
            {
                // A bare symbol with no Expr still yields a Typedef, with an empty BaseType.
                node = doc.CreateElement("Typedef");
                node.SetAttribute("BaseType", "");
                doc.AppendChild(node);
            }

            // The name is taken from the token text of the Start node's SYMBOL child.
            var symbolName = rootNode?.Nodes.Where(node => node.Token.Type == TokenType.SYMBOL).Select(node => node.Token.Text).FirstOrDefault();
            node.SetAttribute("SymbolName", symbolName);

            return doc;
        }

        /// <summary>
        /// Builds one Typedef from an Expr node. A Struct child makes it a STRUCT with components,
        /// and a BASETYPE child sets its text as BaseType. Since the parser gives an Expr one or
        /// the other, only one of these applies.
        /// </summary>
        private static XmlElement GenerateSingleTypeInfo(XmlDocument doc, ParseNode node)
        {
            var element = doc.CreateElement("Typedef");
            var structNode = node.Nodes.FirstOrDefault(child => child.Token.Type == TokenType.Struct);
            if (structNode != null)
            {
                //Structure 
                element.SetAttribute("BaseType", "STRUCT");
                var components = structNode.Nodes.Where(child => child.Token.Type == TokenType.Expr).ToList();
                // Components are added only when the struct has at least one Expr, so a struct
                // whose body failed to parse gets no Components element.
                if (components.Any())
                {
                    var componentsElement = GenerateComponentInfo(doc, components);
                    element.AppendChild(componentsElement);
                }
            }

            var baseTypeNode = node.Nodes.FirstOrDefault(child => child.Token.Type == TokenType.BASETYPE);
            if (baseTypeNode != null)
            {
                element.SetAttribute("BaseType", baseTypeNode.Token.Text);
            }            

            // Nested and single entries carry an empty SymbolName. Only the top level fills it in.
            element.SetAttribute("SymbolName", "");

            var arrayNode = node.Nodes.FirstOrDefault(child => child.Token.Type == TokenType.ARRAYSIZE);
            if (arrayNode != null)
            {
                // The first run of digits inside parentheses becomes Width. For example, token
                // text "(4)" gives Width="4". Without digits, no Width attribute is set.
                var match = Regex.Match(arrayNode.Token.Text, @"\((\d+)\)");
                if (match.Success)
                {
                    element.SetAttribute("Width", match.Groups[1].Value);
                }
            }

            var compSelNode = node.Nodes.FirstOrDefault(child => child.Token.Type == TokenType.SELECTION);
            if (compSelNode != null)
            {
                // The first run of digits inside square brackets becomes Mark. For example, "[2]"
                // gives Mark="2".
                var match = Regex.Match(compSelNode.Token.Text, @"\[(\d+)\]");
                if (match.Success)
                {
                    element.SetAttribute("Mark", match.Groups[1].Value);
                }
            }

            return element;
        }

        private static XmlElement GenerateComponentInfo(XmlDocument doc, IEnumerable<ParseNode> components)
        {
            var componentsEl = doc.CreateElement("Components");
            foreach (var component in components)
            {
                var element = GenerateSingleTypeInfo(doc, component);
                componentsEl.AppendChild(element);
            }

            return componentsEl;
        }

        /// <summary>
		/// Produces the matching address formula for usage with the SymbolLink-component based on the given type information
		/// </summary>
        public static string GenerateAdressFormula(string typeInfo)
        {
            // Malformed XML, or any exception from the overload below including its
            // ArgumentException, yields an empty string.
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(typeInfo);
                return GenerateAdressFormula(doc);
            }
            catch
            {
                return string.Empty;
            }
        }
          
        /// <summary>
        /// Produces the matching address formula for usage with the SymbolLink-component based on the given type information
        /// </summary>
        public static string GenerateAdressFormula(XmlDocument typeInfo)
        {
            // Needs a loaded document with a root element.
            if (typeInfo == null || typeInfo.DocumentElement == null)
            {
                throw new ArgumentException("Arguments are insufficient");
            }

            // get Typedef node
            var typedef = typeInfo.SelectSingleNode("/Typedef") as XmlElement;

            if (typedef != null)
            {
                StringBuilder formulaBuilder = new StringBuilder();                

                //Check for symbol name
                if (typedef.HasAttribute("SymbolName"))
                {
                    // Without a SymbolName attribute, the formula starts directly with the type
                    // part, and " + " is still prepended when that part is non-empty.
                    formulaBuilder.Append(typedef.GetAttribute("SymbolName"));
                }

                //Generate info for base type
                var baseTypeFormula = ProcessTypeDefElement(typedef);

                // An empty type part adds no " + ", so a plain base type with neither Width nor
                // Mark gives just the symbol name.
                if (!string.IsNullOrEmpty(baseTypeFormula))
                {
                    formulaBuilder.Append(" + ").Append(baseTypeFormula);
                }

                return formulaBuilder.ToString();
            }

            // no Typedef node available
            return string.Empty;
        }

        /// <summary>
        /// Writes one Typedef's type part. STRUCT is written as STRUCT{components}. Any other base
        /// type is written only inside a struct or when a Width or Mark is present, followed by
        /// "(width)" and "[mark]". Example: BaseType INT, Width 4, Mark 2 gives "INT(4)[2]", and
        /// with SymbolName "s" the top level returns "s + INT(4)[2]".
        /// </summary>
        private static string ProcessTypeDefElement(XmlElement typedef, bool inStruct = false)
        {
            StringBuilder formulaBuilder = new StringBuilder();
            
            string baseType = typedef.GetAttribute("BaseType");
            //Avoid redundant descriptors
            baseType = baseType.Replace("SINT", "INT");
                
            XmlAttribute widthAtt = typedef.GetAttributeNode("Width");
            XmlAttribute markAtt = typedef.GetAttributeNode("Mark");

            if (baseType == "STRUCT")
            {
                formulaBuilder.Append(baseType).Append("{").Append(GenerateFormulaForComponents(typedef)).Append("}");
            }
            else if (inStruct || widthAtt != null || markAtt != null)
            {                
                formulaBuilder.Append(baseType);
            }

            // Width and Mark are appended even after a struct's closing brace.
            if (widthAtt != null)
            {
                formulaBuilder.Append("(").Append(widthAtt.Value).Append(")");
            }

            if (markAtt != null)
            {
                formulaBuilder.Append("[").Append(markAtt.Value).Append("]");
            }

            return formulaBuilder.ToString();
        }

        /// <summary>
        /// Joins the component parts with " + ". For example, components INT and INT with Width 2
        /// give "INT + INT(2)". Components are always rendered with inStruct set, so a plain base
        /// type is never dropped.
        /// </summary>
        private static string GenerateFormulaForComponents(XmlNode typedef)
        {
            if (typedef == null)
            {
                return string.Empty;
            }

            StringBuilder formulaBuilder = new StringBuilder();
            var componentsNode = typedef.SelectSingleNode("Components");
            
            if (componentsNode != null)
            {
                var typedefNodes = componentsNode.SelectNodes("Typedef");

                if (typedefNodes != null)
                {
                    for (int i = 0; i < typedefNodes.Count; i++)
                    {
                        if (typedefNodes[i] is XmlElement childTypeDef)
                        {
                            formulaBuilder.Append(ProcessTypeDefElement(childTypeDef, true));

                            if (i < typedefNodes.Count - 1)
                            {
                                formulaBuilder.Append(" + ");
                            }
                        }
                    }
                }
            }

            return formulaBuilder.ToString();
        }
    }
}
