// Stand-in for the host SystemDesk's validation manager (torneTec.SystemDesk.Core.Services,
// torneTec.SystemDesk.Components.ValidationManagerComponentAccess): a plain validation engine with two rules
// (R100 short names are AUTOSAR identifiers, R878 McSupport instances have a symbol). A rule runs when it is
// force-enabled or named by the chosen task of a rule configuration file (one rule id per line, "# Task: name"
// lines name the task). Each violation is submitted as an error message.
using System.Text.RegularExpressions;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core.Services;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Core.Services
{
    public enum RuleSelectionBy { ManualSelection }

    public enum RuleMustMatch { AllConditions }

    public interface IValidationManager
    {
        IValidationProcedure Validate(IEnumerable<IBaseElement> elements, RuleSelectionBy ruleSelection, RuleMustMatch ruleMustMatch, bool showResultView);
    }

    public interface IValidationProcedure
    {
        ISet<string> RuleIdsToForceEnable { get; }

        IEcuConfiguration ContextEcuConfiguration { get; set; }

        void AddRuleIdsToForceEnableFromRuleConfiguration(string ruleConfigurationFile);

        bool TryUseTask(string taskName, string ruleConfigurationFile, bool forceEnableRules);

        /// <summary>Runs the rules; false if any element violates one.</summary>
        bool Validate();
    }
}

namespace torneTec.SystemDesk.Components
{
    public static class ValidationManagerComponentAccess
    {
        public static IValidationManager ValidationManager { get; } = new StandInValidationManager();

        private sealed class StandInValidationManager : IValidationManager
        {
            /// <summary>
            /// The rule selection, the match mode and showResultView are ignored here, and no
            /// result view is ever shown.
            /// </summary>
            public IValidationProcedure Validate(IEnumerable<IBaseElement> elements, RuleSelectionBy ruleSelection, RuleMustMatch ruleMustMatch, bool showResultView)
                => new Procedure(elements.ToList());
        }

        private sealed class Procedure : IValidationProcedure
        {
            private static readonly Dictionary<string, (string Text, Func<IBaseElement, bool> Violates)> Rules = new Dictionary<string, (string, Func<IBaseElement, bool>)>
            {
                ["R100"] = ("Short name is not a valid AUTOSAR identifier", e => e is IReferrable r && !Regex.IsMatch(r.ShortName.Value ?? string.Empty, "^[A-Za-z][A-Za-z0-9_]{0,127}$")),
                ["R878"] = ("McSupport instance has no symbol", e => e is IMcDataInstance i && string.IsNullOrEmpty(i.Symbol.Value)),
            };

            private readonly List<IBaseElement> elements;
            private readonly HashSet<string> taskRules = new HashSet<string>();

            public Procedure(List<IBaseElement> elements)
            {
                this.elements = elements;
            }

            public ISet<string> RuleIdsToForceEnable { get; } = new HashSet<string>();

            /// <summary>
            /// Validate never reads the context configuration in this stub.
            /// </summary>
            public IEcuConfiguration ContextEcuConfiguration { get; set; }

            public void AddRuleIdsToForceEnableFromRuleConfiguration(string ruleConfigurationFile)
                => RuleIdsToForceEnable.UnionWith(ReadRules(ruleConfigurationFile, null));

            /// <summary>
            /// forceEnableRules is ignored: task rules only join the task set, never the
            /// force-enabled set.
            /// </summary>
            public bool TryUseTask(string taskName, string ruleConfigurationFile, bool forceEnableRules)
            {
                var rules = ReadRules(ruleConfigurationFile, taskName).ToList();
                taskRules.UnionWith(rules);
                return rules.Count > 0;
            }

            public bool Validate()
            {
                var valid = true;
                if (elements.Any(e => e == null))
                {
                    Report("-", "An element to validate does not exist", null);
                    valid = false;
                }
                foreach (var element in elements.Where(e => e != null).SelectMany(e => ModelFactory.Descendants(e)))
                {
                    foreach (var rule in Rules.Where(r => (RuleIdsToForceEnable.Contains(r.Key) || taskRules.Contains(r.Key)) && r.Value.Violates(element)))
                    {
                        Report(rule.Key, rule.Value.Text, element);
                        valid = false;
                    }
                }
                return valid;
            }

            private static void Report(string ruleId, string text, IBaseElement element)
            {
                var message = RawMessage.CreateMessage("ValidationManager", 0, 0, 0, Severity.SevError);
                message.AddParameter(ParameterLinkItem.Create(LinkType.None, ruleId));
                message.AddParameter(ParameterLinkItem.Create(LinkType.None, text));
                if (element != null)
                {
                    ElementNameHelper.GetMessageInfos(element, out var displayName, out _);
                    message.AddParameter(ParameterLinkItem.Create(LinkType.Entity, element, displayName));
                }
                message.Submit();
            }

            /// <summary>The rule ids of the file (of one task when <paramref name="taskName"/> is given).</summary>
            private static IEnumerable<string> ReadRules(string file, string taskName)
            {
                var task = (string)null;
                foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
                {
                    var taskMatch = Regex.Match(line, @"^#\s*Task:\s*(.+)$");
                    if (taskMatch.Success)
                    {
                        task = taskMatch.Groups[1].Value.Trim();
                    }
                    else if (!line.StartsWith("#") && (taskName == null || task == taskName))
                    {
                        yield return line;
                    }
                }
            }
        }
    }
}
