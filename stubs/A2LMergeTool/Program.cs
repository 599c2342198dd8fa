// Stand-in for the A2L merge tool that SystemDesk ships in Tools/A2LGenerator: merges the MODULE contents of
// A2L files into one PROJECT/MODULE with the given names, on a template A2L file when one is given.
//   A2LMergeTool -o <output> -p <project> -m <module> [-t <template>] [-silent] <input>...
// Reports on standard output, one line each: ERROR|WARNING|INFO, optionally the file in quotes, then ": " and
// the text. Exit code 0 when the output was written, 1 otherwise.
using System.Text;
using System.Text.RegularExpressions;

namespace A2LMergeTool
{
    internal static class Program
    {
        private static readonly string[] SingleBlocks = { "MOD_PAR", "MOD_COMMON", "A2ML" };

        private static bool failed;

        private static int Main(string[] args)
        {
            string output = null, project = null, module = null, template = null;
            var silent = false;
            var inputs = new List<string>();
            for (var index = 0; index < args.Length; index++)
            {
                switch (args[index])
                {
                    case "-o": output = args[++index]; break;
                    case "-p": project = args[++index]; break;
                    case "-m": module = args[++index]; break;
                    case "-t": template = args[++index]; break;
                    case "-silent": silent = true; break;
                    default: inputs.Add(args[index]); break;
                }
            }
            if (output == null || project == null || module == null || inputs.Count == 0)
            {
                Report("ERROR", null, "usage: A2LMergeTool -o <output> -p <project> -m <module> [-t <template>] [-silent] <input>...");
                return 1;
            }

            var frame = "ASAP2_VERSION 1 71\n/begin PROJECT P \"\"\n  /begin MODULE M \"\"\n  /end MODULE\n/end PROJECT\n";
            if (template != null)
            {
                frame = Read(template);
                if (frame != null && !Regex.IsMatch(frame, @"/begin\s+MODULE\b"))
                {
                    Report("ERROR", template, "the template has no MODULE");
                    frame = null;
                }
            }
            if (frame == null)
            {
                return 1;
            }

            var blocks = new List<string>();
            var names = new HashSet<string>();
            foreach (var block in Blocks(ModuleContent(frame, template)))
            {
                names.Add(block.Key);
                blocks.Add(block.Text);
            }
            var merged = 0;
            foreach (var input in inputs)
            {
                var text = Read(input);
                var content = text == null ? null : ModuleContent(text, input);
                if (content == null)
                {
                    continue;
                }
                foreach (var block in Blocks(content))
                {
                    if (!names.Add(block.Key))
                    {
                        if (!SingleBlocks.Contains(block.Key))
                        {
                            Report("WARNING", input, $"{block.Key} is defined more than once, skipped");
                        }
                        continue;
                    }
                    blocks.Add(block.Text);
                    merged++;
                }
            }
            if (failed)
            {
                return 1;
            }

            var result = Regex.Replace(frame, @"(/begin\s+PROJECT\s+)\S+", m => m.Groups[1].Value + project);
            result = Regex.Replace(result, @"(/begin\s+MODULE\s+)\S+", m => m.Groups[1].Value + module);
            var begin = Regex.Match(result, @"/begin\s+MODULE\s+\S+(\s+""[^""]*"")?");
            var end = Regex.Match(result, @"/end\s+MODULE\b", RegexOptions.RightToLeft);
            var body = new StringBuilder("\n");
            blocks.ForEach(b => body.Append("    ").Append(b).Append('\n'));
            result = result.Substring(0, begin.Index + begin.Length) + body + "  " + result.Substring(end.Index);
            try
            {
                File.WriteAllText(output, result);
            }
            catch (Exception exception)
            {
                Report("ERROR", output, exception.Message);
                return 1;
            }
            if (!silent)
            {
                Report("INFO", null, $"{merged} objects of {inputs.Count} files merged into {output}");
            }
            return 0;
        }

        private static string Read(string file)
        {
            try
            {
                return File.ReadAllText(file);
            }
            catch (Exception exception)
            {
                Report("ERROR", file, exception.Message);
                return null;
            }
        }

        /// <summary>The text between the MODULE header and its /end MODULE, or null (reported) if there is none.</summary>
        private static string ModuleContent(string text, string file)
        {
            var begin = Regex.Match(text, @"/begin\s+MODULE\s+\S+(\s+""[^""]*"")?");
            var end = Regex.Match(text, @"/end\s+MODULE\b", RegexOptions.RightToLeft);
            if (!begin.Success || !end.Success || end.Index < begin.Index)
            {
                Report("ERROR", file, "no MODULE found");
                return null;
            }
            return text.Substring(begin.Index + begin.Length, end.Index - begin.Index - begin.Length);
        }

        /// <summary>The top-level /begin ... /end blocks, keyed by keyword and name (single blocks by keyword).</summary>
        private static IEnumerable<(string Key, string Text)> Blocks(string content)
        {
            var tokens = Regex.Matches(content, @"/\*.*?\*/|//[^\n]*|""(?:\\.|[^""\\])*""|/begin\s+\w+|/end\s+\w+|\S+", RegexOptions.Singleline);
            var depth = 0;
            var start = 0;
            var key = string.Empty;
            for (var index = 0; index < tokens.Count; index++)
            {
                var token = tokens[index];
                if (token.Value.StartsWith("/begin"))
                {
                    if (depth++ == 0)
                    {
                        start = token.Index;
                        var keyword = Regex.Split(token.Value, @"\s+")[1];
                        key = SingleBlocks.Contains(keyword) || index + 1 >= tokens.Count ? keyword : keyword + " " + tokens[index + 1].Value;
                    }
                }
                else if (token.Value.StartsWith("/end") && depth > 0 && --depth == 0)
                {
                    yield return (key, content.Substring(start, token.Index + token.Length - start));
                }
            }
        }

        private static void Report(string severity, string file, string text)
        {
            failed |= severity == "ERROR";
            Console.WriteLine(file == null ? $"{severity}: {text}" : $"{severity} \"{file}\": {text}");
        }
    }
}
