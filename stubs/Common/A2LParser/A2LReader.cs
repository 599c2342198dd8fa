// Stand-in for the maker's torneTec.Common.VariableFramework.A2LParser library (not available here): the reading
// part of the small real A2L parser. It reads PROJECT > MODULE and the MODULE elements the import uses, with the
// positional fields of ASAM MCD-2 MC, and the optional keywords/blocks that fill the model. Other blocks
// (IF_DATA, A2ML, MOD_PAR, ...) are skipped with their nesting checked; other keywords are skipped with their
// arguments (up to the next keyword known in the block, /begin or /end).
using System.Globalization;
using torneTec.Common.MessageHandler;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis.Enums;

namespace torneTec.Common.VariableFramework.A2LParser.Internal
{
    internal sealed class A2LReader
    {
        private static readonly Dictionary<string, DataTypeEnum> DataTypes = KeywordsOf<DataTypeEnum>();
        private static readonly Dictionary<string, CharacteristicTypeEnum> CharacteristicTypes = KeywordsOf<CharacteristicTypeEnum>();
        private static readonly Dictionary<string, UnitType> UnitTypes = KeywordsOf<UnitType>();
        private static readonly Dictionary<string, AddressTypeEnum> AddressTypes = KeywordsOf<AddressTypeEnum>();
        private static readonly Dictionary<string, CalibrationAccessEnum> CalibrationAccesses = KeywordsOf<CalibrationAccessEnum>();
        private static readonly Dictionary<string, DepositModeEnum> DepositModes = KeywordsOf<DepositModeEnum>();

        private static readonly Dictionary<string, DataSizeEnum> DataSizes = new Dictionary<string, DataSizeEnum>
        {
            ["BYTE"] = DataSizeEnum._8,
            ["WORD"] = DataSizeEnum._16,
            ["LONG"] = DataSizeEnum._32
        };

        private static readonly Dictionary<string, ConversionTypeEnum> ConversionTypes = new Dictionary<string, ConversionTypeEnum>
        {
            ["IDENTICAL"] = ConversionTypeEnum.Identical,
            ["FORM"] = ConversionTypeEnum.No,
            ["LINEAR"] = ConversionTypeEnum.Linear,
            ["RAT_FUNC"] = ConversionTypeEnum.RatFunc,
            ["TAB_INTP"] = ConversionTypeEnum.TabIntp,
            ["TAB_NOINTP"] = ConversionTypeEnum.TabNoIntp,
            ["TAB_VERB"] = ConversionTypeEnum.TabVerb
        };

        private static readonly Dictionary<string, IndexModeEnum> IndexModes = new Dictionary<string, IndexModeEnum>
        {
            ["ROW_DIR"] = IndexModeEnum.ROW_DIR,
            ["COLUMN_DIR"] = IndexModeEnum.COLUMN_DIR,
            ["ALTERNATE_CURVES"] = IndexModeEnum.ALTERNATE_X,
            ["ALTERNATE_WITH_X"] = IndexModeEnum.ALTERNATE_WITH_X,
            ["ALTERNATE_WITH_Y"] = IndexModeEnum.ALTERNATE_WITH_Y
        };

        private static readonly Dictionary<string, IndexOrderEnum> IndexOrders = new Dictionary<string, IndexOrderEnum>
        {
            ["INDEX_INCR"] = IndexOrderEnum.NormalIndexOrder,
            ["INDEX_DECR"] = IndexOrderEnum.IndividualIndexOrder
        };

        private static readonly Dictionary<string, AxisDescrEnum> AxisAttributes = new Dictionary<string, AxisDescrEnum>
        {
            ["CURVE_AXIS"] = AxisDescrEnum.CurveAxis,
            ["COM_AXIS"] = AxisDescrEnum.ComAxis,
            ["FIX_AXIS"] = AxisDescrEnum.FixAxis,
            ["RES_AXIS"] = AxisDescrEnum.ResAxis,
            ["STD_AXIS"] = AxisDescrEnum.StdAxis
        };

        /// <summary>MONOTONOUS and STRICT_MON have no member in the model: read as null (with a warning).</summary>
        private static readonly Dictionary<string, MonotonyEnum?> Monotonies = new Dictionary<string, MonotonyEnum?>
        {
            ["MON_INCREASE"] = MonotonyEnum.Incr,
            ["MON_DECREASE"] = MonotonyEnum.Decr,
            ["STRICT_INCREASE"] = MonotonyEnum.Strict_Incr,
            ["STRICT_DECREASE"] = MonotonyEnum.Strict_Decr,
            ["NOT_MON"] = MonotonyEnum.None,
            ["MONOTONOUS"] = null,
            ["STRICT_MON"] = null
        };

        /// <summary>RECORD_LAYOUT element keywords: the upper-case members of RecordLayoutElementTypeEnum.</summary>
        private static readonly Dictionary<string, RecordLayoutElementTypeEnum> LayoutElementTypes =
            KeywordsOf<RecordLayoutElementTypeEnum>().Where(entry => entry.Key == entry.Key.ToUpperInvariant()).ToDictionary(entry => entry.Key, entry => entry.Value);

        private static readonly Dictionary<string, Action<A2LReader, Project, int>> ProjectBlocks = new Dictionary<string, Action<A2LReader, Project, int>>
        {
            ["MODULE"] = (r, project, line) => project.Modules.Add(r.ReadModule(line))
        };

        private static readonly Dictionary<string, Action<A2LReader, Module, int>> ModuleBlocks = new Dictionary<string, Action<A2LReader, Module, int>>
        {
            ["UNIT"] = (r, module, line) => module.Units.Add(r.ReadUnit(line)),
            ["COMPU_METHOD"] = (r, module, line) => module.CompuMethods.Add(r.ReadCompuMethod(line)),
            ["COMPU_TAB"] = (r, module, line) => module.CompuTabs.Add(r.ReadCompuTab(line)),
            ["COMPU_VTAB"] = (r, module, line) => module.CompuVTabs.Add(r.ReadCompuVTab(line)),
            ["COMPU_VTAB_RANGE"] = (r, module, line) => module.CompuVTabRanges.Add(r.ReadCompuVTabRange(line)),
            ["RECORD_LAYOUT"] = (r, module, line) => module.RecordLayouts.AddLayout(r.ReadRecordLayout(line)),
            ["AXIS_PTS"] = (r, module, line) => module.AxisPts.Add(r.ReadAxisPts(line)),
            ["CHARACTERISTIC"] = (r, module, line) => module.Characteristics.Add(r.ReadCharacteristic(line)),
            ["MEASUREMENT"] = (r, module, line) => module.Measurements.Add(r.ReadMeasurement(line)),
            ["FUNCTION"] = (r, module, line) => module.Functions.Add(r.ReadFunction(line)),
            ["GROUP"] = (r, module, line) => module.Groups.Add(r.ReadGroup(line))
        };

        private static readonly Dictionary<string, Action<A2LReader, Unit>> UnitKeywords = new Dictionary<string, Action<A2LReader, Unit>>
        {
            ["REF_UNIT"] = (r, unit) => unit.RefUnit = r.ReadIdentifier("REF_UNIT"),
            ["SI_EXPONENTS"] = (r, unit) => unit.SiExponents = new SiExponents(
                r.ReadInt("Length"), r.ReadInt("Mass"), r.ReadInt("Time"), r.ReadInt("ElectricCurrent"),
                r.ReadInt("Temperature"), r.ReadInt("AmountOfSubstance"), r.ReadInt("LuminousIntensity")),
            ["UNIT_CONVERSION"] = (r, unit) => unit.UnitConversion = new UnitConversion(r.ReadNumber("Gradient"), r.ReadNumber("Offset"))
        };

        private static readonly Dictionary<string, Action<A2LReader, CompuMethod>> CompuMethodKeywords = new Dictionary<string, Action<A2LReader, CompuMethod>>
        {
            ["COEFFS"] = (r, method) => method.Coeffs = new Coeffs(
                r.ReadNumber("COEFFS a"), r.ReadNumber("COEFFS b"), r.ReadNumber("COEFFS c"),
                r.ReadNumber("COEFFS d"), r.ReadNumber("COEFFS e"), r.ReadNumber("COEFFS f")),
            ["COEFFS_LINEAR"] = (r, method) => method.CoeffsLinear = new CoeffsLinear(r.ReadNumber("COEFFS_LINEAR a"), r.ReadNumber("COEFFS_LINEAR b")),
            ["COMPU_TAB_REF"] = (r, method) => method.CompuTabRef = r.ReadIdentifier("COMPU_TAB_REF"),
            ["REF_UNIT"] = (r, method) => method.RefUnit = r.ReadIdentifier("REF_UNIT")
        };

        private static readonly Dictionary<string, Action<A2LReader, CompuTab>> CompuTabKeywords = new Dictionary<string, Action<A2LReader, CompuTab>>
        {
            ["DEFAULT_VALUE"] = (r, table) => table.DefaultValue = r.ReadString("DEFAULT_VALUE"),
            ["DEFAULT_VALUE_NUMERIC"] = (r, table) => table.DefaultValueNumeric = r.ReadNumber("DEFAULT_VALUE_NUMERIC")
        };

        private static readonly Dictionary<string, Action<A2LReader, CompuVTab>> CompuVTabKeywords = new Dictionary<string, Action<A2LReader, CompuVTab>>
        {
            ["DEFAULT_VALUE"] = (r, table) => table.DefaultValue = r.ReadString("DEFAULT_VALUE")
        };

        private static readonly Dictionary<string, Action<A2LReader, CompuVTabRange>> CompuVTabRangeKeywords = new Dictionary<string, Action<A2LReader, CompuVTabRange>>
        {
            ["DEFAULT_VALUE"] = (r, table) => table.DefaultValue = r.ReadString("DEFAULT_VALUE")
        };

        private static readonly Dictionary<string, Action<A2LReader, RecordLayout>> RecordLayoutKeywords = CreateRecordLayoutKeywords();

        private static readonly Dictionary<string, Action<A2LReader, AxisPts>> AxisPtsKeywords = new Dictionary<string, Action<A2LReader, AxisPts>>
        {
            ["DEPOSIT"] = (r, axisPts) => axisPts.DepositMode = r.ReadKeyword("DEPOSIT", DepositModes),
            ["MONOTONY"] = (r, axisPts) => axisPts.Monotony = r.ReadMonotony(),
            ["FORMAT"] = (r, axisPts) => axisPts.Format = r.ReadString("FORMAT"),
            ["DISPLAY_IDENTIFIER"] = (r, axisPts) => axisPts.DisplayIdentifier = r.ReadIdentifier("DISPLAY_IDENTIFIER"),
            ["SYMBOL_LINK"] = (r, axisPts) => axisPts.SymbolLink = r.ReadSymbolLink(),
            ["STEP_SIZE"] = (r, axisPts) => axisPts.StepSize = r.ReadNumber("STEP_SIZE"),
            ["CALIBRATION_ACCESS"] = (r, axisPts) => axisPts.CalibrationAccess = r.ReadKeyword("CALIBRATION_ACCESS", CalibrationAccesses)
        };

        private static readonly Dictionary<string, Action<A2LReader, Characteristic>> CharacteristicKeywords = new Dictionary<string, Action<A2LReader, Characteristic>>
        {
            ["MATRIX_DIM"] = (r, characteristic) => characteristic.MatrixDim = r.ReadMatrixDim(),
            ["NUMBER"] = (r, characteristic) => characteristic.Number = r.ReadUInt("NUMBER"),
            ["DISPLAY_IDENTIFIER"] = (r, characteristic) => characteristic.DisplayIdentifier = r.ReadIdentifier("DISPLAY_IDENTIFIER"),
            ["FORMAT"] = (r, characteristic) => characteristic.Format = r.ReadString("FORMAT"),
            ["SYMBOL_LINK"] = (r, characteristic) => characteristic.SymbolLink = r.ReadSymbolLink()
        };

        private static readonly Dictionary<string, Action<A2LReader, Characteristic, int>> CharacteristicBlocks = new Dictionary<string, Action<A2LReader, Characteristic, int>>
        {
            ["AXIS_DESCR"] = (r, characteristic, line) => characteristic.AxisDescr.Add(r.ReadAxisDescr(line))
        };

        private static readonly Dictionary<string, Action<A2LReader, AxisDescr>> AxisDescrKeywords = new Dictionary<string, Action<A2LReader, AxisDescr>>
        {
            ["AXIS_PTS_REF"] = (r, axis) => axis.AxisPtsRef = r.ReadIdentifier("AXIS_PTS_REF"),
            ["FORMAT"] = (r, axis) => axis.Format = r.ReadString("FORMAT"),
            ["FIX_AXIS_PAR"] = (r, axis) => axis.FixAxisPar = r.ReadFixAxisPar(),
            ["FIX_AXIS_PAR_DIST"] = (r, axis) => axis.FixAxisParDist = r.ReadFixAxisParDist()
        };

        private static readonly Dictionary<string, Action<A2LReader, AxisDescr, int>> AxisDescrBlocks = new Dictionary<string, Action<A2LReader, AxisDescr, int>>
        {
            ["FIX_AXIS_PAR_LIST"] = (r, axis, line) => axis.FixAxisParList = new FixAxisParList(r.ReadNumberList("FIX_AXIS_PAR_LIST", line))
        };

        private static readonly Dictionary<string, Action<A2LReader, Measurement>> MeasurementKeywords = new Dictionary<string, Action<A2LReader, Measurement>>
        {
            ["MATRIX_DIM"] = (r, measurement) => measurement.MatrixDim = r.ReadMatrixDim(),
            ["LAYOUT"] = (r, measurement) => measurement.Layout = r.ReadKeyword("LAYOUT", IndexModes),
            ["READ_WRITE"] = (r, measurement) => measurement.ReadWrite = true,
            ["DISPLAY_IDENTIFIER"] = (r, measurement) => measurement.DisplayIdentifier = r.ReadIdentifier("DISPLAY_IDENTIFIER"),
            ["FORMAT"] = (r, measurement) => measurement.Format = r.ReadString("FORMAT"),
            ["SYMBOL_LINK"] = (r, measurement) => measurement.SymbolLink = r.ReadSymbolLink()
        };

        private static readonly Dictionary<string, Action<A2LReader, Function, int>> FunctionBlocks = new Dictionary<string, Action<A2LReader, Function, int>>
        {
            ["DEF_CHARACTERISTIC"] = (r, function, line) => r.ReadNameList("DEF_CHARACTERISTIC", line, function.DefCharacteristic),
            ["REF_CHARACTERISTIC"] = (r, function, line) => r.ReadNameList("REF_CHARACTERISTIC", line, function.RefCharacteristic),
            ["LOC_MEASUREMENT"] = (r, function, line) => r.ReadNameList("LOC_MEASUREMENT", line, function.LocMeasurement),
            ["IN_MEASUREMENT"] = (r, function, line) => r.ReadNameList("IN_MEASUREMENT", line, function.InMeasurement),
            ["OUT_MEASUREMENT"] = (r, function, line) => r.ReadNameList("OUT_MEASUREMENT", line, function.OutMeasurement),
            ["SUB_FUNCTION"] = (r, function, line) => r.ReadNameList("SUB_FUNCTION", line, function.SubFunction)
        };

        private static readonly Dictionary<string, Action<A2LReader, Group, int>> GroupBlocks = new Dictionary<string, Action<A2LReader, Group, int>>
        {
            ["REF_CHARACTERISTIC"] = (r, group, line) => r.ReadNameList("REF_CHARACTERISTIC", line, group.RefCharacteristic),
            ["REF_MEASUREMENT"] = (r, group, line) => r.ReadNameList("REF_MEASUREMENT", line, group.RefMeasurement),
            ["FUNCTION_LIST"] = (r, group, line) => r.ReadNameList("FUNCTION_LIST", line, group.FunctionList),
            ["SUB_GROUP"] = (r, group, line) => r.ReadNameList("SUB_GROUP", line, group.SubGroup)
        };

        private readonly A2LLexer lexer;
        private readonly string fileName;
        private readonly List<BaseMessage> messages;

        /// <summary>The element being read, for messages (e.g. "CHARACTERISTIC C_val").</summary>
        private string context = "file";

        public A2LReader(A2LLexer lexer, string fileName, List<BaseMessage> messages)
        {
            this.lexer = lexer;
            this.fileName = fileName;
            this.messages = messages;
        }

        /// <summary>Reads the whole file; top-level keywords (ASAP2_VERSION, ...) and blocks other than the first PROJECT are skipped.</summary>
        public A2LDocument ReadDocument()
        {
            var document = new A2LDocument();
            while (true)
            {
                Token token = lexer.Next();
                switch (token.Kind)
                {
                    case TokenKind.EndOfFile:
                        return document;
                    case TokenKind.Begin:
                        string keyword = ReadBlockKeyword();
                        if (keyword == "PROJECT" && document.Project == null)
                        {
                            document.Project = ReadProject(token.Line);
                        }
                        else
                        {
                            SkipBlock(keyword, token.Line);
                        }

                        break;
                    case TokenKind.End:
                        throw Error(ParserMessageCode.UnbalancedBlock, token, "'/end' without a matching '/begin'");
                }
            }
        }

        private Project ReadProject(int beginLine)
        {
            var project = new Project();
            ReadName("PROJECT");
            ReadString("LongIdentifier");
            ReadBody("PROJECT", beginLine, project, null, ProjectBlocks);
            return project;
        }

        private Module ReadModule(int beginLine)
        {
            var module = new Module();
            ReadName("MODULE");
            ReadString("LongIdentifier");
            ReadBody("MODULE", beginLine, module, null, ModuleBlocks);
            return module;
        }

        private Unit ReadUnit(int beginLine)
        {
            var unit = new Unit();
            unit.Name = ReadName("UNIT");
            unit.LongIdentifier = ReadString("LongIdentifier");
            unit.Display = ReadString("Display");
            unit.UnitType = ReadKeyword("Type", UnitTypes);
            ReadBody("UNIT", beginLine, unit, UnitKeywords, null);
            return unit;
        }

        private CompuMethod ReadCompuMethod(int beginLine)
        {
            var method = new CompuMethod();
            method.Name = ReadName("COMPU_METHOD");
            method.LongIdentifier = ReadString("LongIdentifier");
            Token typeToken = lexer.Peek();
            method.ConversionType = ReadKeyword("ConversionType", ConversionTypes);
            if (typeToken.Text == "FORM")
            {
                Warn(typeToken, $"Conversion type FORM of {context} is not supported and is read as 'No' (no conversion)");
            }

            method.Format = ReadString("Format");
            method.Unit = ReadString("Unit");
            ReadBody("COMPU_METHOD", beginLine, method, CompuMethodKeywords, null);
            return method;
        }

        private CompuTab ReadCompuTab(int beginLine)
        {
            var table = new CompuTab();
            table.Name = ReadName("COMPU_TAB");
            ReadString("LongIdentifier");
            ReadIdentifier("ConversionType");
            uint count = ReadUInt("NumberValuePairs");
            for (uint i = 0; i < count; i++)
            {
                table.Values.Add(new InOutValueCompuTab { InVal = ReadNumber("InVal"), OutVal = ReadNumber("OutVal") });
            }

            ReadBody("COMPU_TAB", beginLine, table, CompuTabKeywords, null);
            return table;
        }

        private CompuVTab ReadCompuVTab(int beginLine)
        {
            var table = new CompuVTab();
            table.Name = ReadName("COMPU_VTAB");
            ReadString("LongIdentifier");
            ReadIdentifier("ConversionType");
            uint count = ReadUInt("NumberValuePairs");
            for (uint i = 0; i < count; i++)
            {
                table.Values.Add(new InOutValueCompuVTab { InVal = ReadNumber("InVal"), OutVal = ReadString("OutVal") });
            }

            ReadBody("COMPU_VTAB", beginLine, table, CompuVTabKeywords, null);
            return table;
        }

        private CompuVTabRange ReadCompuVTabRange(int beginLine)
        {
            var table = new CompuVTabRange();
            table.Name = ReadName("COMPU_VTAB_RANGE");
            ReadString("LongIdentifier");
            uint count = ReadUInt("NumberValueTriples");
            for (uint i = 0; i < count; i++)
            {
                table.Values.Add(new InOutValueCompuVTabRange { InValMin = ReadNumber("InValMin"), InValMax = ReadNumber("InValMax"), OutVal = ReadString("OutVal") });
            }

            ReadBody("COMPU_VTAB_RANGE", beginLine, table, CompuVTabRangeKeywords, null);
            return table;
        }

        private RecordLayout ReadRecordLayout(int beginLine)
        {
            var layout = new RecordLayout();
            layout.Name = ReadName("RECORD_LAYOUT");
            ReadBody("RECORD_LAYOUT", beginLine, layout, RecordLayoutKeywords, null);
            var ordered = layout.RecordLayoutElements.OrderBy(element => ((RecordLayoutElement)element).Position).ToList();
            layout.RecordLayoutElements.Clear();
            layout.RecordLayoutElements.AddRange(ordered);
            return layout;
        }

        private static Dictionary<string, Action<A2LReader, RecordLayout>> CreateRecordLayoutKeywords()
        {
            var keywords = new Dictionary<string, Action<A2LReader, RecordLayout>>
            {
                ["FIX_NO_AXIS_PTS_X"] = (r, layout) => layout.FixNumberOfAxisPointsX = r.ReadUInt("FIX_NO_AXIS_PTS_X"),
                ["FIX_NO_AXIS_PTS_Y"] = (r, layout) => layout.FixNumberOfAxisPointsY = r.ReadUInt("FIX_NO_AXIS_PTS_Y"),
                ["FIX_NO_AXIS_PTS_Z"] = (r, layout) => layout.FixNumberOfAxisPointsZ = r.ReadUInt("FIX_NO_AXIS_PTS_Z"),
                ["FIX_NO_AXIS_PTS_4"] = (r, layout) => layout.FixNumberOfAxisPoints4 = r.ReadUInt("FIX_NO_AXIS_PTS_4"),
                ["FIX_NO_AXIS_PTS_5"] = (r, layout) => layout.FixNumberOfAxisPoints5 = r.ReadUInt("FIX_NO_AXIS_PTS_5")
            };
            foreach (KeyValuePair<string, RecordLayoutElementTypeEnum> entry in LayoutElementTypes)
            {
                keywords[entry.Key] = (r, layout) => layout.RecordLayoutElements.Add(r.ReadRecordLayoutElement(entry.Key, entry.Value));
            }

            return keywords;
        }

        /// <summary>Reads the fields after a RECORD_LAYOUT element keyword (Position, then data type/size, index mode/order, addressing).</summary>
        private RecordLayoutElement ReadRecordLayoutElement(string keyword, RecordLayoutElementTypeEnum type)
        {
            uint position = ReadUInt(keyword + " Position");
            if (type == RecordLayoutElementTypeEnum.RESERVED)
            {
                return new RecordLayoutElementReserved { Name = "RESERVED_" + position, Type = type, Position = position, DataSize = ReadKeyword("RESERVED DataSize", DataSizes) };
            }

            DataTypeEnum dataType = ReadKeyword(keyword + " Datatype", DataTypes);
            if (keyword.StartsWith("AXIS_PTS_", StringComparison.Ordinal))
            {
                IndexOrderEnum indexOrder = ReadKeyword(keyword + " IndexIncr", IndexOrders);
                AddressTypeEnum addressType = ReadKeyword(keyword + " Addressing", AddressTypes);
                return new RecordLayoutElementAxis { Name = keyword, Type = type, Position = position, DataType = dataType, IndexOrder = indexOrder, AddressType = addressType };
            }

            if (type == RecordLayoutElementTypeEnum.FNC_VALUES)
            {
                IndexModeEnum indexMode = ReadKeyword("FNC_VALUES IndexMode", IndexModes);
                ReadKeyword("FNC_VALUES Addresstype", AddressTypes);
                return new RecordLayoutElementFunctionValues { Name = keyword, Type = type, Position = position, DataType = dataType, IndexMode = indexMode };
            }

            return new RecordLayoutElementTyped { Name = keyword, Type = type, Position = position, DataType = dataType };
        }

        private AxisPts ReadAxisPts(int beginLine)
        {
            var axisPts = new AxisPts();
            axisPts.Name = ReadName("AXIS_PTS");
            axisPts.LongIdentifier = ReadString("LongIdentifier");
            ReadNumber("Address");
            axisPts.InputQuantity = ReadIdentifier("InputQuantity");
            axisPts.Deposit = ReadIdentifier("Deposit");
            axisPts.Maxdiff = ReadNumber("MaxDiff");
            axisPts.Conversion = ReadIdentifier("Conversion");
            axisPts.MaxAxisPoints = ReadUInt("MaxAxisPoints");
            axisPts.LowerLimit = ReadNumber("LowerLimit");
            axisPts.UpperLimit = ReadNumber("UpperLimit");
            ReadBody("AXIS_PTS", beginLine, axisPts, AxisPtsKeywords, null);
            return axisPts;
        }

        private Characteristic ReadCharacteristic(int beginLine)
        {
            var characteristic = new Characteristic();
            characteristic.Name = ReadName("CHARACTERISTIC");
            characteristic.LongIdentifier = ReadString("LongIdentifier");
            characteristic.Type = ReadKeyword("Type", CharacteristicTypes);
            ReadNumber("Address");
            characteristic.Deposit = ReadIdentifier("Deposit");
            characteristic.Maxdiff = ReadNumber("MaxDiff");
            characteristic.Conversion = ReadIdentifier("Conversion");
            characteristic.LowerLimit = ReadNumber("LowerLimit");
            characteristic.UpperLimit = ReadNumber("UpperLimit");
            ReadBody("CHARACTERISTIC", beginLine, characteristic, CharacteristicKeywords, CharacteristicBlocks);
            return characteristic;
        }

        private AxisDescr ReadAxisDescr(int beginLine)
        {
            var axis = new AxisDescr();
            context = "AXIS_DESCR of " + context;
            axis.Attribute = ReadKeyword("Attribute", AxisAttributes);
            axis.InputQuantity = ReadIdentifier("InputQuantity");
            axis.Conversion = ReadIdentifier("Conversion");
            axis.MaxAxisPoints = ReadUInt("MaxAxisPoints");
            axis.LowerLimit = ReadNumber("LowerLimit");
            axis.UpperLimit = ReadNumber("UpperLimit");
            ReadBody("AXIS_DESCR", beginLine, axis, AxisDescrKeywords, AxisDescrBlocks);
            return axis;
        }

        private FixAxisPar ReadFixAxisPar()
        {
            var parameters = new FixAxisPar(ReadNumber("FIX_AXIS_PAR Offset"), ReadNumber("FIX_AXIS_PAR Shift"));
            ReadUInt("FIX_AXIS_PAR Numberapo");
            return parameters;
        }

        private FixAxisParDist ReadFixAxisParDist()
        {
            var parameters = new FixAxisParDist(ReadNumber("FIX_AXIS_PAR_DIST Offset"), ReadNumber("FIX_AXIS_PAR_DIST Distance"));
            ReadUInt("FIX_AXIS_PAR_DIST Numberapo");
            return parameters;
        }

        private Measurement ReadMeasurement(int beginLine)
        {
            var measurement = new Measurement();
            measurement.Name = ReadName("MEASUREMENT");
            measurement.LongIdentifier = ReadString("LongIdentifier");
            measurement.Datatype = ReadKeyword("Datatype", DataTypes);
            measurement.Conversion = ReadIdentifier("Conversion");
            ReadInt("Resolution");
            ReadNumber("Accuracy");
            measurement.LowerLimit = ReadNumber("LowerLimit");
            measurement.UpperLimit = ReadNumber("UpperLimit");
            ReadBody("MEASUREMENT", beginLine, measurement, MeasurementKeywords, null);
            return measurement;
        }

        private Function ReadFunction(int beginLine)
        {
            var function = new Function();
            function.Name = ReadName("FUNCTION");
            function.LongIdentifier = ReadString("LongIdentifier");
            ReadBody("FUNCTION", beginLine, function, null, FunctionBlocks);
            return function;
        }

        private Group ReadGroup(int beginLine)
        {
            var group = new Group();
            group.Name = ReadName("GROUP", "GroupName");
            group.LongIdentifier = ReadString("GroupLongIdentifier");
            ReadBody("GROUP", beginLine, group, null, GroupBlocks);
            return group;
        }

        /// <summary>Reads the rest of a block: optional keywords and sub-blocks up to the matching /end.</summary>
        private void ReadBody<T>(string keyword, int beginLine, T owner, Dictionary<string, Action<A2LReader, T>> keywords, Dictionary<string, Action<A2LReader, T, int>> blocks)
        {
            string element = context;
            while (true)
            {
                Token token = lexer.Next();
                switch (token.Kind)
                {
                    case TokenKind.End:
                        ReadEndKeyword(keyword, beginLine);
                        return;
                    case TokenKind.Begin:
                        string blockKeyword = ReadBlockKeyword();
                        if (blocks != null && blocks.TryGetValue(blockKeyword, out Action<A2LReader, T, int> readBlock))
                        {
                            readBlock(this, owner, token.Line);
                        }
                        else
                        {
                            SkipBlock(blockKeyword, token.Line);
                        }

                        break;
                    case TokenKind.Identifier:
                        if (keywords != null && keywords.TryGetValue(token.Text, out Action<A2LReader, T> readKeyword))
                        {
                            readKeyword(this, owner);
                        }
                        else
                        {
                            SkipArguments(keywords);
                        }

                        break;
                    case TokenKind.EndOfFile:
                        throw MissingEnd(keyword, beginLine, token);
                    default:
                        throw Error(ParserMessageCode.UnexpectedToken, token, $"Unexpected {token} in {element}");
                }

                context = element;
            }
        }

        /// <summary>Skips the arguments of an unknown keyword: up to the next known keyword, /begin, /end or end of file.</summary>
        private void SkipArguments<T>(Dictionary<string, Action<A2LReader, T>> keywords)
        {
            while (true)
            {
                Token token = lexer.Peek();
                bool argument = token.Kind == TokenKind.Number || token.Kind == TokenKind.String || token.Kind == TokenKind.Other
                    || (token.Kind == TokenKind.Identifier && (keywords == null || !keywords.ContainsKey(token.Text)));
                if (!argument)
                {
                    return;
                }

                lexer.Next();
            }
        }

        /// <summary>Skips an unknown block (after /begin KEYWORD) with everything nested in it.</summary>
        private void SkipBlock(string keyword, int beginLine)
        {
            var open = new Stack<KeyValuePair<string, int>>();
            open.Push(new KeyValuePair<string, int>(keyword, beginLine));
            while (open.Count > 0)
            {
                Token token = lexer.Next();
                switch (token.Kind)
                {
                    case TokenKind.Begin:
                        open.Push(new KeyValuePair<string, int>(ReadBlockKeyword(), token.Line));
                        break;
                    case TokenKind.End:
                        KeyValuePair<string, int> block = open.Pop();
                        ReadEndKeyword(block.Key, block.Value);
                        break;
                    case TokenKind.EndOfFile:
                        throw MissingEnd(open.Peek().Key, open.Peek().Value, token);
                }
            }
        }

        /// <summary>Reads a block of names (e.g. REF_CHARACTERISTIC) up to its /end.</summary>
        private void ReadNameList(string keyword, int beginLine, List<string> names)
        {
            while (lexer.Peek().Kind == TokenKind.Identifier)
            {
                names.Add(lexer.Next().Text);
            }

            ReadBlockEnd(keyword, beginLine);
        }

        private List<double> ReadNumberList(string keyword, int beginLine)
        {
            var values = new List<double>();
            while (lexer.Peek().Kind == TokenKind.Number)
            {
                values.Add(ReadNumber(keyword + " value"));
            }

            ReadBlockEnd(keyword, beginLine);
            return values;
        }

        private void ReadBlockEnd(string keyword, int beginLine)
        {
            Token token = lexer.Next();
            switch (token.Kind)
            {
                case TokenKind.End:
                    ReadEndKeyword(keyword, beginLine);
                    return;
                case TokenKind.EndOfFile:
                    throw MissingEnd(keyword, beginLine, token);
                default:
                    throw Error(ParserMessageCode.UnexpectedToken, token, $"Unexpected {token} in {keyword} of {context}");
            }
        }

        private string ReadBlockKeyword()
        {
            Token token = lexer.Next();
            if (token.Kind != TokenKind.Identifier)
            {
                throw Error(ParserMessageCode.UnexpectedToken, token, $"Expected a keyword after '/begin', found {token}");
            }

            return token.Text;
        }

        private void ReadEndKeyword(string keyword, int beginLine)
        {
            Token token = lexer.Next();
            if (token.Kind != TokenKind.Identifier)
            {
                throw Error(ParserMessageCode.UnbalancedBlock, token, $"Expected '{keyword}' after '/end', found {token}");
            }

            if (token.Text != keyword)
            {
                throw Error(ParserMessageCode.UnbalancedBlock, token, $"'/end {token.Text}' does not match '/begin {keyword}' of line {beginLine}");
            }
        }

        private List<uint> ReadMatrixDim()
        {
            var dimensions = new List<uint> { ReadUInt("MATRIX_DIM") };
            while (lexer.Peek().Kind == TokenKind.Number)
            {
                dimensions.Add(ReadUInt("MATRIX_DIM"));
            }

            return dimensions;
        }

        private SymbolLink ReadSymbolLink() => new SymbolLink(ReadString("SYMBOL_LINK SymbolName"), ReadInteger("SYMBOL_LINK Offset", long.MinValue, long.MaxValue));

        private MonotonyEnum? ReadMonotony()
        {
            Token token = lexer.Peek();
            MonotonyEnum? monotony = ReadKeyword("MONOTONY", Monotonies);
            if (monotony == null)
            {
                Warn(token, $"MONOTONY {token.Text} of {context} has no counterpart in the model and is ignored");
            }

            return monotony;
        }

        private string ReadIdentifier(string field) => ReadField(field, TokenKind.Identifier, "an identifier").Text;

        private string ReadString(string field) => ReadField(field, TokenKind.String, "a quoted string").Text;

        private double ReadNumber(string field)
        {
            Token token = ReadField(field, TokenKind.Number, "a number");
            if (!TryParseNumber(token.Text, out double value))
            {
                throw Error(ParserMessageCode.InvalidField, token, $"Invalid {field} in {context}: {token} is out of range");
            }

            return value;
        }

        private uint ReadUInt(string field) => (uint)ReadInteger(field, 0, uint.MaxValue);

        private int ReadInt(string field) => (int)ReadInteger(field, int.MinValue, int.MaxValue);

        private long ReadInteger(string field, long minimum, long maximum)
        {
            Token token = ReadField(field, TokenKind.Number, "an integer");
            if (!TryParseNumber(token.Text, out double value) || value != Math.Floor(value) || value < minimum || value > maximum)
            {
                throw Error(ParserMessageCode.InvalidField, token, $"Invalid {field} in {context}: expected an integer from {minimum} to {maximum}, found {token}");
            }

            return (long)value;
        }

        private T ReadKeyword<T>(string field, Dictionary<string, T> values)
        {
            Token token = ReadField(field, TokenKind.Identifier, "a keyword");
            if (!values.TryGetValue(token.Text, out T value))
            {
                throw Error(ParserMessageCode.InvalidField, token, $"Invalid {field} in {context}: unknown value {token} (expected one of {string.Join(", ", values.Keys)})");
            }

            return value;
        }

        /// <summary>Reads a positional field; /begin, /end or end of file there means the field is missing.</summary>
        private Token ReadField(string field, TokenKind kind, string expected)
        {
            Token token = lexer.Peek();
            if (token.Kind == TokenKind.Begin || token.Kind == TokenKind.End || token.Kind == TokenKind.EndOfFile)
            {
                throw Error(ParserMessageCode.MissingField, token, $"Missing {field} in {context} (found {token})");
            }

            if (token.Kind != kind)
            {
                throw Error(ParserMessageCode.InvalidField, token, $"Invalid {field} in {context}: expected {expected}, found {token}");
            }

            return lexer.Next();
        }

        /// <summary>Reads the name of an element and sets the message context to "KEYWORD name".</summary>
        private string ReadName(string keyword, string field = "Name")
        {
            context = keyword;
            string name = ReadIdentifier(field);
            context = keyword + " " + name;
            return name;
        }

        private void Warn(Token token, string text)
        {
            messages.Add(ParserMessages.Create(Severity.Warning, ParserMessageCode.UnsupportedValue, fileName, token.Line, token.Column, text));
        }

        private A2LSyntaxException MissingEnd(string keyword, int beginLine, Token token)
        {
            return Error(ParserMessageCode.UnexpectedEndOfFile, token, $"Unexpected end of file: '/end {keyword}' missing for '/begin {keyword}' of line {beginLine}");
        }

        private static A2LSyntaxException Error(ParserMessageCode code, Token token, string text)
        {
            return new A2LSyntaxException(code, token.Line, token.Column, text);
        }

        /// <summary>Parses a number token: decimal integer, float or 0x hex, with optional sign.</summary>
        private static bool TryParseNumber(string text, out double value)
        {
            bool negative = text[0] == '-';
            string unsigned = text[0] == '-' || text[0] == '+' ? text.Substring(1) : text;
            if (unsigned.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                bool parsed = ulong.TryParse(unsigned.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ulong hex);
                value = negative ? -(double)hex : hex;
                return parsed;
            }

            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !double.IsInfinity(value);
        }

        /// <summary>Keyword table of an enum whose member names are the A2L keywords.</summary>
        private static Dictionary<string, T> KeywordsOf<T>()
        {
            return Enum.GetNames(typeof(T)).ToDictionary(name => name, name => (T)Enum.Parse(typeof(T), name));
        }
    }
}
