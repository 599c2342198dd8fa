/*
 * Tests the WPF-free rules behind the variable editor. These are entity listeners that raise
 * refresh notifications, and a general listener scoped to one ECU configuration and a set of
 * observed implementations. They also include Helper routines that assign flat and data instances
 * to MC functions and groups, root filters for those functions and groups, and a sortable
 * observable collection. ECU configurations are created with ModelFactory, added to the active
 * project, and given an /Extract package. Flat instances are put into a flat map in that package
 * and point at memories of the builder's behaviour.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using Xunit;
using McHelper = torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper.Helper;

namespace VariableDescriptionServices.Tests
{
    /// <summary>The WPF-free rules the variable editor rests on (the editor itself needs WPF).</summary>
    [Collection("Host")]
    public class VariableEditorTests
    {
        private readonly ModelBuilder model = new ModelBuilder();

        /// <summary>
        /// The /Extract package is created inside the configuration, so elements added there count
        /// as changes of that configuration.
        /// </summary>
        private IEcuConfiguration EcuConfiguration(string name, out IARPackage package)
        {
            var configuration = ModelFactory.Create<IEcuConfiguration>();
            configuration.Name.Set(name);
            ProjectManagerComponentAccessProject().EcuConfigurations.Add(configuration);
            package = configuration.GetOrCreateArPackage("/Extract");
            return configuration;
        }

        private static IProject ProjectManagerComponentAccessProject() => torneTec.SystemDesk.Components.ProjectManagerComponentAccess.ProjectManager.ActiveProject;

        private IFlatInstanceDescriptor FlatInstance(IARPackage package, IAutosarDataPrototype target)
        {
            // Reuses the package's first flat map or adds one, so all instances of a test share a
            // map. Each instance is named after its target and points at it.
            var flatMap = package.Elements.OfType<IFlatMap>().FirstOrDefault() ?? package.Elements.AddNewFlatMap(false);
            var instance = flatMap.Instances.AddNew();
            instance.ShortName.Set(target.ShortName.Value);
            instance.UpstreamReferenceIref.SetNew().TargetRef.Set(target);
            return instance;
        }

        [Fact]
        public void EntityListenersRaiseRefreshOnChangesSeriousRefreshOnDeletionAndStopWhenDisposed()
        {
            EcuConfiguration("Ecu", out var package);
            var instance = FlatInstance(package, model.Behavior.StaticMemorys.AddNew());
            var dataInstance = model.Implementation.McSupport.SetNew().McVariableInstances.AddNew(false);
            var alias = package.Elements.AddNewAliasNameSet().AliasNames.AddNew();
            var raised = new List<string>();
            BaseElementListener Watch(BaseElementListener listener, string name)
            {
                // The "!" is appended when the listener reports IsSeriousChange at the moment it
                // raises.
                listener.NotifyRefreshRequired += (sender, e) => raised.Add(name + (((BaseElementListener)sender).IsSeriousChange ? "!" : string.Empty));
                return listener;
            }
            Watch(new FlatInstanceListener(instance), "flat");
            var dataListener = Watch(new McDataInstanceListener(dataInstance), "data");
            Watch(new AliasNameListener(alias), "alias");

            // Expected trace: the rename gives "flat", the symbol gives "data" and the label gives
            // "alias". Deletion gives "flat!". The rename after deletion and the symbol change
            // after Dispose add nothing, which leaves four entries.
            instance.ShortName.Set("Renamed");
            dataInstance.Symbol.Set("sym");
            alias.ShortLabel.Set("Label");
            instance.Delete();
            instance.ShortName.Set("AfterDeletion");
            dataListener.Dispose();
            dataInstance.Symbol.Set("other");

            Assert.Equal(new[] { "flat", "data", "alias", "flat!" }, raised);
        }

        [Fact]
        public void GeneralStaticListenerReportsChangesOfItsEcuConfigurationAndObservedImplementationsOnly()
        {
            var configuration = EcuConfiguration("Ecu", out var package);
            EcuConfiguration("Other", out var otherPackage);
            var observed = model.Implementation;
            var unobserved = model.Types.Elements.AddNew<ISwcImplementation>();
            var count = 0;
            using (var listener = new GeneralStaticListener(configuration))
            {
                listener.NotifyRefreshRequired += (sender, e) => count++;
                listener.AddObservedImplementations(new[] { observed });

                // Changes in the other configuration and in an implementation that is not observed
                // must not raise.
                otherPackage.Elements.AddNewAliasNameSet().AliasNames.AddNew();
                unobserved.McSupport.SetNew().McVariableInstances.AddNew(false);
                Assert.Equal(0, count);

                package.Elements.AddNewAliasNameSet().AliasNames.AddNew();
                observed.McSupport.SetNew().McParameterInstances.AddNew(false);
                // The test pins only the total of 3 for the alias set, the alias name and the MC
                // support change together, not which change raised how often.
                Assert.Equal(3, count);

                // After ClearObservedImplementations, and after the listener is disposed at the
                // end of the using block, further changes leave the count at 3.
                listener.ClearObservedImplementations();
                observed.McSupport.Value.McParameterInstances.AddNew(false);
                Assert.Equal(3, count);
            }

            package.Elements.AddNewAliasNameSet().AliasNames.AddNew();
            Assert.Equal(3, count);
        }

        [Fact]
        public void AssignAndUnassignPutFlatAndDataInstancesIntoTheRightDataRefSets()
        {
            EcuConfiguration("Ecu", out var package);
            var variable = FlatInstance(package, model.Behavior.StaticMemorys.AddNew());
            var parameter = FlatInstance(package, model.Behavior.ConstantMemorys.AddNew());
            var dataInstance = model.Implementation.McSupport.SetNew().McVariableInstances.AddNew(false);
            dataInstance.FlatMapEntryRef.Set(variable);
            var function = package.Elements.AddNewMcFunction();
            var group = package.Elements.AddNewMcGroup();

            // The function gets the flat and data instance in one out-measurement variant. For the
            // group, Helper sorts the static-memory instance into the measurement set and the
            // constant-memory instance into the calibration-parameter set.
            McHelper.AssignVariables(function, McHelper.TargetListEnum.OutMeasurement, variable, new[] { dataInstance });
            McHelper.AssignVariables(group, new[] { variable, parameter }, null);

            var outVariant = function.OutMeasurementSet.Value.McFunctionDataRefSetVariants.Single();
            Assert.Equal(new[] { variable }, outVariant.FlatMapEntryRefs);
            Assert.Equal(new[] { dataInstance }, outVariant.McDataInstanceRefs);
            Assert.Null(function.InMeasurementSet.Value);
            Assert.Equal(new[] { variable }, group.RefMeasurementSet.Value.McGroupDataRefSetVariants.Single().FlatMapEntryRefs);
            Assert.Equal(new[] { parameter }, group.RefCalprmSet.Value.McGroupDataRefSetVariants.Single().FlatMapEntryRefs);
            Assert.Equal(new[] { variable }, McHelper.GetReferencedInstances(function));
            Assert.Equal(new[] { variable, parameter }, McHelper.GetReferencedInstances(group));

            // Unassigning empties the same variant object rather than removing it. DoNotCare is
            // rejected for a function with ArgumentOutOfRangeException.
            McHelper.UnassignVariable(function, variable, dataInstance);
            McHelper.UnassignVariable(group, parameter);

            Assert.Empty(outVariant.FlatMapEntryRefs);
            Assert.Empty(outVariant.McDataInstanceRefs);
            Assert.Equal(new[] { variable }, McHelper.GetReferencedInstances(group));
            Assert.Throws<ArgumentOutOfRangeException>(() => McHelper.AssignVariables(function, McHelper.TargetListEnum.DoNotCare, variable, null));
        }

        [Fact]
        public void RootFiltersDropSubFunctionsAndSubGroups()
        {
            EcuConfiguration("Ecu", out var package);
            var root = package.Elements.AddNewMcFunction();
            var sub = package.Elements.AddNewMcFunction();
            var inGroup = package.Elements.AddNewMcFunction();
            var group = package.Elements.AddNewMcGroup();
            var subGroup = package.Elements.AddNewMcGroup();
            root.SubFunctionRefs.Add(sub);
            group.McFunctionRefs.Add(inGroup);
            group.SubGroupRefs.Add(subGroup);

            // "sub" is dropped as the root's sub-function and "inGroup" as a function of a group;
            // "subGroup" is dropped as a sub-group.
            Assert.Equal(new[] { root }, McHelper.FilterRootMcFunctions(new[] { root, sub, inGroup }, new[] { group, subGroup }));
            Assert.Equal(new[] { group }, McHelper.FilterRootMcGroups(new[] { group, subGroup }));
        }

        [Fact]
        public void SortableCollectionMovesItemsIntoKeyOrder()
        {
            var collection = new SortableObservableCollection<string> { "b", "c", "a" };
            var moves = 0;
            collection.CollectionChanged += (sender, e) => moves++;

            // After sorting by the string, every item has length 1, so the second sort must keep
            // the equal-key order a, b, c.
            collection.Sort(item => item);
            collection.Sort(item => item.Length, Comparer<int>.Default);

            Assert.Equal(new[] { "a", "b", "c" }, collection);
            Assert.True(moves > 0);
        }
    }
}
