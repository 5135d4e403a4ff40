/*
 * Tests for the editor toolkit pieces the windows are built from: two property drawers driven
 * through a script transcript, SelectionList and the value popup and mask field drawn frame by
 * frame in an EditorHost.Host, define-symbol removal, and SerializedObjectTools array edits on a
 * ListAsset. The GUI tests share one order: draw a frame, queue a click or choice with
 * StandInInput, then draw the next frame so the control sees it. Change callbacks are gathered
 * into a list so each test can check exactly which frames reported a change.
 */
using System.Collections.Generic;
using System.IO;
using Rewired.Editor.EditorUtils;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace Tests {

    /// <summary>A user's asset with an array, for the array rules of SerializedObjectTools.</summary>
    public class ListAsset : ScriptableObject {
        /// <summary>
        /// Starts empty, so the array helpers begin from a zero-length array unless a test assigns
        /// one.
        /// </summary>
        public int[] values = new int[0];
        /// <summary>
        /// SetArraySize grows this list with empty strings, which is why the test expects an empty
        /// first name.
        /// </summary>
        public List<string> names = new List<string>();
    }

    /// <summary>The two simple property drawers as EditorHost joins them, and the toolkit rules the editor windows rest on.</summary>
    public class EditorToolkitTests {

        /// <summary>
        /// Each host uses the same temp folder, and its messages go to a StringWriter that no test
        /// reads.
        /// </summary>
        private static EditorHost.Host NewHost() { return new EditorHost.Host(Path.Combine(Path.GetTempPath(), "editor-tests"), new StringWriter()); }

        [Fact]
        public void BitmaskDrawerStoresTheChosenFlags() {
            // The two choose commands are separate frames, and the second adds Crouch to Fire; the
            // stored int is both flags combined.
            string output = BoltUnitsTests.Run(@"
add BitmaskExample ExampleComponent
select BitmaskExample
choose Flags = Fire
draw
choose Flags = Crouch
draw
show BitmaskExample");
            // Both chosen flags stay set after the second draw, so each choice adds a flag to the
            // mask.
            Assert.Contains("[Mask] Flags: Fire, Crouch", output);
            // The serialized field holds the combined mask value, not an index into the flag
            // names.
            Assert.Contains("flags = 6", output);
        }

        [Fact]
        public void FieldRangeDrawerClampsIntAndFloatAndRejectsOtherTypes() {
            string output = BoltUnitsTests.Run(@"
add RangeExample ExampleComponent
select RangeExample
type Count = 20
type Amount = -3
draw
show RangeExample");
            // Typing 20 into Count leaves 10 stored, and typing -3 into Amount leaves 0, so
            // out-of-range values are clamped.
            Assert.Contains("count = 10", output);
            Assert.Contains("amount = 0", output);
            // A field whose type is neither int nor float gets this error line in place of the
            // range control.
            Assert.Contains("[Error] Property must be an Integer or Float.", output);
        }

        [Fact]
        public void SelectionListSelectsTheClickedRowAndClearsOnRefresh() {
            var host = NewHost();
            var changes = new List<string>();
            // The callback gets whether a row is now selected and the item involved, formatted as
            // "True 20" or "False 20".
            var list = new SelectionList<int>(GUI.skin, (selected, item) => changes.Add(selected + " " + item), false, false);
            System.Action draw = () => list.DrawItems(3, new[] { 10, 20, 30 }, new[] { "Jump", "Fire", "Crouch" }, "No actions", false, 200f, 100f, false, -1);
            host.Frame(draw);
            // A first frame with no click selects nothing.
            Assert.False(list.HasSelection);
            StandInInput.Click("Fire");
            host.Frame(draw);
            Assert.Equal(1, list.SelectedIndex);
            Assert.Equal(20, list.SelectedItem);
            // The click reaches the list only on the frame after it is queued, and the callback
            // reports the item value, not the row index.
            Assert.Contains("True 20", changes);
            list.Refresh();
            Assert.False(list.HasSelection);
            // Refresh clears the selection and reports it with the item that was selected before.
            Assert.Equal("False 20", changes[changes.Count - 1]);
        }

        /// <summary>A shorter list whose rows are not rebuilt yet: its stale last row is no selection, and the
        /// cleared selection is told once.</summary>
        [Fact]
        public void SelectionListTakesAStaleRowPastAShorterListAsNoSelection() {
            var host = NewHost();
            var changes = new List<string>();
            var list = new SelectionList<int>(GUI.skin, (selected, item) => changes.Add(selected + " " + item), false, false);
            System.Action full = () => list.DrawItems(3, new[] { 10, 20, 30 }, new[] { "Jump", "Fire", "Crouch" }, "No actions", false, 200f, 100f, false, -1);
            // This first frame reports "False 0": no selection, with the default item value.
            host.Frame(full);
            StandInInput.Click("Fire");
            host.Frame(full);
            System.Action shorter = () => list.DrawItems(2, new[] { 10, 20 }, new[] { "Jump", "Fire" }, "No actions", false, 200f, 100f, false, -1);
            // The click names Crouch, the third row, but the list drawn next has only two rows.
            StandInInput.Click("Crouch");
            host.Frame(shorter);
            // A second frame with the shorter list must not report the cleared selection again.
            host.Frame(shorter);
            Assert.False(list.HasSelection);
            // Exactly three reports: the first empty frame, the Fire click, and one clear for the
            // row past the end.
            Assert.Equal(new[] { "False 0", "True 20", "False 20" }, changes);
        }

        [Fact]
        public void RemovingADefineSymbolKeepsTheSymbolsThatContainIt() {
            PlayerSettings.SetScriptingDefineSymbolsForGroup(BuildTargetGroup.Android, "REWIRED_OUYA_X;REWIRED_OUYA;MY_REWIRED_OUYA");
            // Only the whole matching symbol between semicolons is removed; symbols that merely
            // contain the name stay in place.
            UnityTools.RemoveScriptingSymbol(BuildTargetGroup.Android, "REWIRED_OUYA");
            Assert.Equal("REWIRED_OUYA_X;MY_REWIRED_OUYA", PlayerSettings.GetScriptingDefineSymbolsForGroup(BuildTargetGroup.Android));
        }

        [Fact]
        public void ValuePopupAndMaskFieldReportOnlyTheUsersChange() {
            var host = NewHost();
            var popup = new ValuePopup("Mode", new[] { "Slow", "Fast" }, new[] { 5, 7 });
            var mask = new MaskField2("Keys", new[] { new GUIContent("Jump"), new GUIContent("Fire") }, new[] { 1, 2 }, 0);
            int maskValue = 1;
            var reported = new List<string>();
            System.Action draw = () => {
                // Draw is given the current value 5; it returns true only on the frame where the
                // user picks a different entry.
                if(popup.Draw(5)) reported.Add("popup " + popup.SelectedValue);
                // The mask starts at 1 (Jump); clicking Fire, value 2, makes it 3.
                if(mask.Draw(ref maskValue)) reported.Add("mask " + maskValue);
            };
            host.Frame(draw);
            // Nothing is reported when no input was queued.
            Assert.Empty(reported);
            StandInInput.Choose("Mode:", "Fast");
            StandInInput.Click("Fire");
            host.Frame(draw);
            Assert.Equal(new[] { "popup 7", "mask 3" }, reported);
            host.Frame(draw);
            // A frame after the change with no new input adds no report.
            Assert.Equal(2, reported.Count);
        }

        [Fact]
        public void SerializedObjectToolsEditArraysThroughPropertyPaths() {
            var asset = ScriptableObject.CreateInstance<ListAsset>();
            asset.values = new[] { 1, 2, 3 };
            // The added element copies the last one, so 1,2,3 becomes 1,2,3,3.
            SerializedObjectTools.AddArrayElement(asset, "values");
            Assert.Equal(new[] { 1, 2, 3, 3 }, asset.values);
            // Moving index 0 to index 2 shifts the others down: 1,2,3,3 becomes 2,3,1,3.
            SerializedObjectTools.MoveArrayElement(asset, "values", 0, 2);
            Assert.Equal(new[] { 2, 3, 1, 3 }, asset.values);
            SerializedObjectTools.DeleteArrayElement(asset, "values", 1);
            // Deleting index 1 gives 2,1,3; inserting at 0 copies element 0 and gives 2,2,1,3.
            SerializedObjectTools.InsertArrayElementAtIndex(asset, "values", 0);
            Assert.Equal(new[] { 2, 2, 1, 3 }, asset.values);
            SerializedObjectTools.SetArraySize(asset, "names", 2);
            // The element is addressed by its full serialized property path.
            SerializedObjectTools.SetSerializedProperty(asset, "names.Array.data[1]", "Fire");
            Assert.Equal(new[] { "", "Fire" }, asset.names);
            // A path that does not exist leaves the asset unchanged and does not throw.
            SerializedObjectTools.DeleteArrayElement(asset, "missing", 0);
            Assert.Equal(4, asset.values.Length);
        }
    }
}
