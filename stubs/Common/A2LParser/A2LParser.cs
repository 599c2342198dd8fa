// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): a small real
// A2L (ASAM MCD-2 MC) parser. Parse reads the file, fills the document model from it and reports syntax errors
// as BaseMessage entries with Severity.Error (then ParseSucceeded is false and Document is null).
using System.Text;
using torneTec.Common.MessageHandler;
using torneTec.Common.VariableFramework.A2LParser.Internal;
using torneTec.Common.VariableFramework.A2LParser.Model;

namespace torneTec.Common.VariableFramework.A2LParser
{
    public class A2LParser
    {
        public A2LParseResult Parse(string fileName)
        {
            var messages = new List<BaseMessage>();
            IA2LDocument document = null;
            try
            {
                document = new A2LReader(new A2LLexer(ReadText(fileName)), fileName, messages).ReadDocument();
            }
            catch (A2LSyntaxException exception)
            {
                messages.Add(ParserMessages.Create(Severity.Error, exception.Code, fileName, exception.Line, exception.Column, exception.Message));
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is ArgumentException || exception is NotSupportedException)
            {
                messages.Add(ParserMessages.Create(Severity.Error, ParserMessageCode.FileNotReadable, fileName, 0, 0, exception.Message));
            }

            bool succeeded = messages.All(message => message.Severity != Severity.Error && message.Severity != Severity.FatalError);
            return new A2LParseResult(succeeded, messages, succeeded ? document : null);
        }

        /// <summary>Reads the file as UTF-8 (BOM optional), or as Latin-1 if it is not valid UTF-8.</summary>
        private static string ReadText(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            int start = bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF ? 3 : 0;
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes, start, bytes.Length - start);
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(28591).GetString(bytes);
            }
        }
    }

    public class A2LParseResult
    {
        internal A2LParseResult(bool parseSucceeded, IReadOnlyList<BaseMessage> messages, IA2LDocument document)
        {
            ParseSucceeded = parseSucceeded;
            Messages = messages;
            Document = document;
        }

        public bool ParseSucceeded { get; }

        public IReadOnlyList<BaseMessage> Messages { get; }

        /// <summary>The parsed file; null if the parse failed.</summary>
        public IA2LDocument Document { get; }
    }
}

namespace torneTec.Common.VariableFramework.A2LParser.Internal
{
    internal enum ParserMessageCode
    {
        FileNotReadable = 1,
        UnexpectedEndOfFile = 2,
        UnbalancedBlock = 3,
        UnterminatedString = 4,
        UnterminatedComment = 5,
        MissingField = 6,
        InvalidField = 7,
        UnexpectedToken = 8,
        UnsupportedValue = 9
    }

    /// <summary>Messages of the parser: module numbers 610/1, parameters "file(line,column)" and the text.</summary>
    internal static class ParserMessages
    {
        public const int MainModuleNumber = 610;
        public const int SubModuleNumber = 1;

        public static BaseMessage Create(Severity severity, ParserMessageCode code, string fileName, int line, int column, string text)
        {
            string location = line > 0 ? $"{fileName}({line},{column})" : fileName;
            return new BaseMessage(MainModuleNumber, SubModuleNumber, (int)code, severity, location, text);
        }
    }
}
