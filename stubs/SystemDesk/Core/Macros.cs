// Stand-in for the host SystemDesk's macro service (torneTec.SystemDesk.Core.Macros): macros are written
// "<Name>" in a text; the replacer replaces each by the value of the given macro of that name and reports
// the names it does not know.
using System.Text.RegularExpressions;

namespace torneTec.SystemDesk.Core.Macros
{
    public class Macro
    {
        public Macro(string name, string description, Func<string> macroResolveFunc)
        {
            Name = name;
            Description = description;
            MacroResolveFunc = macroResolveFunc;
        }

        public string Name { get; }

        public string Description { get; }

        public Func<string> MacroResolveFunc { get; }
    }

    public class MacroReplacementResult
    {
        public MacroReplacementResult(string value, IEnumerable<string> unrecognizedMacros)
        {
            Value = value;
            UnrecognizedMacros = unrecognizedMacros.ToList();
        }

        /// <summary>The text with the known macros replaced (unknown ones are left as written).</summary>
        public string Value { get; }

        public IReadOnlyList<string> UnrecognizedMacros { get; }

        public static implicit operator bool(MacroReplacementResult result) => result != null && result.UnrecognizedMacros.Count == 0;
    }

    public interface IMacroReplacer
    {
        MacroReplacementResult ReplaceMacros(string text, IEnumerable<Macro> macros);
    }

    /// <summary>The host's replacer service (the host registers it as IMacroReplacer).</summary>
    public class MacroReplacer : IMacroReplacer
    {
        public MacroReplacementResult ReplaceMacros(string text, IEnumerable<Macro> macros)
        {
            var known = (macros ?? Enumerable.Empty<Macro>()).GroupBy(m => m.Name).ToDictionary(g => g.Key, g => g.First());
            var unrecognized = new List<string>();
            var value = Regex.Replace(text ?? string.Empty, "<([^<>]*)>", match =>
            {
                if (known.TryGetValue(match.Groups[1].Value, out var macro))
                {
                    return macro.MacroResolveFunc();
                }
                unrecognized.Add(match.Groups[1].Value);
                return match.Value;
            });
            return new MacroReplacementResult(value, unrecognized);
        }
    }
}
