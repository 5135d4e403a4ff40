/*
 * Draws the editor pages for the platform data stored under the "ouya" property path, along with
 * the per-element inspectors used by fallback axis, button and custom-calculation source lists.
 * OnGUI_Main_OuyaPage selects the sub-page set and resolves the platform property through
 * DrawVariants. It then dispatches on the current sub-page label to one of three wrappers, each of
 * which draws a header and boxed contents. The axes and buttons contents pass their arrays to a
 * list drawer together with an element delegate, and that delegate is called with the array
 * property and an index. The element drawers use the chosen source type to decide which serialized
 * fields to show.
 */
using Rewired.Data.Mapping;
using Rewired.Editor.EditorUtils;
using System;
using UnityEditor;
using UnityEngine;

namespace Rewired.Editor
{
	public partial class HardwareJoystickMapEditor : EditorWindow
	{
		/// <summary>
		/// Creates the delegate on first access and keeps it in the backing field, so later reads
		/// return the same instance instead of allocating a new method-group delegate on every GUI
		/// pass.
		/// </summary>
		Action<SerializedProperty, int> DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate
		{
			get
			{
				if(_DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate == null) { _DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate = DrawFallbackProductNameElement; }
				return _DrawFallbackArrayElement_MatchingCriteria_ProductName_Delegate;
			}
		}

		/// <summary>
		/// Uses the same lazy caching, bound to the fallback axis element drawer defined below.
		/// </summary>
		Action<SerializedProperty, int> DrawFallbackArrayElement_Axes_Delegate
		{
			get
			{
				if(_DrawFallbackArrayElement_Axes_Delegate == null) { _DrawFallbackArrayElement_Axes_Delegate = DrawFallbackArrayElement_Axes; }
				return _DrawFallbackArrayElement_Axes_Delegate;
			}
		}

		/// <summary>
		/// Uses the same lazy caching, bound to the fallback button element drawer.
		/// </summary>
		private Action<SerializedProperty, int> DrawFallbackArrayElement_Buttons_Delegate
		{
			get
			{
				if(this._DrawFallbackArrayElement_Buttons_Delegate == null) { this._DrawFallbackArrayElement_Buttons_Delegate = this.DrawFallbackArrayElement_Buttons; }
				return this._DrawFallbackArrayElement_Buttons_Delegate;
			}
		}

		/// <summary>
		/// Uses the same lazy caching, bound to the custom-calculation source entry drawer, which
		/// both the axis and button drawers pass to their nested lists.
		/// </summary>
		Action<SerializedProperty, int> DrawFallbackArrayElement_CustomCalculationSourceData_Delegate
		{
			get
			{
				if(_DrawFallbackArrayElement_CustomCalculationSourceData_Delegate == null) { _DrawFallbackArrayElement_CustomCalculationSourceData_Delegate = DrawFallbackArrayElement_CustomCalculationSourceData; }
				return _DrawFallbackArrayElement_CustomCalculationSourceData_Delegate;
			}
		}

		private void OnGUI_Main_OuyaPage(bool pageChanged)
		{
			// This assignment must come first, because the grid, the dispatch below and each
			// sub-page header read the current page from subPageSet.
			subPageSet = ouyaPageSet;
			string propertyPath = "ouya";
			DrawLabel(ConcatText(GetCurrentPage(mainPageSet), ":"), new GUILayoutOption[0]);

			SerializedProperty platformProperty;
			// DrawVariants returns the property that the sub-pages edit through platformProperty,
			// so every branch below works on whichever variant it selected rather than on the raw
			// "ouya" property.
			DrawVariants(GetCachedProperty(propertyCache, owner, propertyPath), out platformProperty);

			// The grid uses four columns. When it reports true, the shared page scroll is reset
			// before the new sub-page is drawn.
			if(DrawPageGrid(subPageSet, 4))
			{
				ResetPageScroll();
			}
			AddSpace(10f);

			string subPage = GetCurrentPage(subPageSet);
			// Sub-pages are matched by their label text. Each branch returns, so only one sub-page
			// is drawn per pass.
			if(AreEqualText(subPage, MatchingCriteriaLabel))
			{
				OnGUI_Main_OuyaPage_MatchingCriteria(platformProperty);
				return;
			}

			if(AreEqualText(subPage, AxesLabel))
			{
				OnGUI_Main_OuyaPage_Axes(platformProperty);
				return;
			}

			if(AreEqualText(subPage, ButtonsLabel))
			{
				OnGUI_Main_OuyaPage_Buttons(platformProperty);
				return;
			}

			// This is reached only when the current sub-page label matches none of the three
			// handled labels.
			throw CreateNotImplementedException();
		}

		private void OnGUI_Main_OuyaPage_MatchingCriteria(SerializedProperty hardware)
		{
			// Header
			DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
			// The contents method may return early, but it does so inside this group, so
			// EndVerticalGroup still runs and the layout groups stay paired.
			BeginVerticalGroup(BoxStyle);
			OnGUI_Main_OuyaPage_MatchingCriteria_Contents(hardware);
			EndVerticalGroup();
		}

		private void OnGUI_Main_OuyaPage_Axes(SerializedProperty hardware)
		{
			// Header
			DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
			BeginVerticalGroup(BoxStyle);
			OnGUI_Main_OuyaPage_Axes_Contents(hardware);
			EndVerticalGroup();
		}

		private void OnGUI_Main_OuyaPage_Buttons(SerializedProperty hardware)
		{
			// Header
			DrawLabel(ConcatText(GetCurrentPage(subPageSet), ":"), new GUILayoutOption[0]);
			BeginVerticalGroup(BoxStyle);
			OnGUI_Main_OuyaPage_Buttons_Contents(hardware);
			EndVerticalGroup();
		}

		private void OnGUI_Main_OuyaPage_MatchingCriteria_Contents(SerializedProperty hardware)
		{
			// The disable and always-match flags are fields of the matchingCriteria child of the
			// platform property.
			SerializedProperty matchingCriteria = GetSerializedPropertyRelative(hardware, "matchingCriteria");

			SerializedProperty disabled = GetSerializedPropertyRelative(matchingCriteria, "disabled");
			DrawToggleProperty(disabled, CreateGuiContentWithTooltip("Disable", "This controller definition for this platform will be ignored and never match any controllers."));
			// Once disabled is set, the always-match toggle is hidden and a message is shown
			// instead. Its stored value stays unchanged.
			if(GetBoolValue(disabled))
			{
				ShowPlatformDisabledMessage();
				return;
			}

			DrawToggleProperty(GetSerializedPropertyRelative(matchingCriteria, "alwaysMatch"), CreateGuiContentWithTooltip("Always Match", "Always match on this platform regardless of other matching criteria. Use this with caution!"));
		}

		private void OnGUI_Main_OuyaPage_Axes_Contents(SerializedProperty hardware)
		{
			// With no element identifiers there is nothing for an axis entry to map to, so the
			// list is replaced by a hint.
			if(GetElementIdentifierCount(owner) == 0)
			{
				DrawInfoBox("You must create some Element Identifiers first.");
				return;
			}

			SerializedProperty elements = GetSerializedPropertyRelative(hardware, "elements");
			// The scroll state is passed by ref into the pageScrollViews slot at
			// nextPageScrollViewIndex, so the list drawer can write the updated position back into
			// the window's array between repaints.
			DrawArrayStackProperty(GetSerializedPropertyRelative(elements, "axes"), CreateGuiContent(AxesLabel), "Axis", DrawOuyaArrayElement_Axes_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
		}

		private void OnGUI_Main_OuyaPage_Buttons_Contents(SerializedProperty hardware)
		{
			if(GetElementIdentifierCount(owner) == 0)
			{
				DrawInfoBox("You must create some Element Identifiers first.");
				return;
			}

			SerializedProperty elements = GetSerializedPropertyRelative(hardware, "elements");
			// This mirrors the axes page, using the buttons array and its own element delegate.
			DrawArrayStackProperty(GetSerializedPropertyRelative(elements, "buttons"), CreateGuiContent(ButtonsLabel), "Button", DrawOuyaArrayElement_Buttons_Delegate, ref this.pageScrollViews[this.nextPageScrollViewIndex], ListMinHeight, 800f, true, true);
		}

		/// <summary>
		/// Draws one entry at index i of the axes array. It returns without drawing anything when
		/// either the array or the element is null.
		/// </summary>
		private void DrawFallbackArrayElement_Axes(SerializedProperty sp, int i)
		{
			if(sp == null) return;

			SerializedProperty p = GetArrayElementAtIndex(sp, i);
			if(p == null) return;

			string[] elementIdentifierNames = null;
			int[] elementIdentifierIds = null;
			// Fills the parallel name and id arrays. A zero count shows a notice and skips every
			// other field of this entry.
			if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0)
			{
				DrawInfoBox("No mappable Element Idenfiers found!");
				return;
			}
			// The popup lists the names, but the matching id from the parallel array is what gets
			// stored.
			DrawEnumPopupWithNames(FindRelativeProperty(p, "elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);

			// The selected type comes back through the ref parameter, and the switch shows only
			// that type's fields. For example, choosing Button shows the source button and axis
			// contribution but no dead zone or calibration fields.
			int sourceType = 0;
			DrawEnumPopupIndexed(FindRelativeProperty(p, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
			switch(sourceType)
			{
			case (int)HardwareElementSourceTypeWithHat.Axis:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceAxis"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.UnityAxis));
				// Axis and CustomCalculation sources share the range, invert, dead zone and
				// calibration fields.
				DrawFallbackAxisSourceFields(p);
				break;
			case (int)HardwareElementSourceTypeWithHat.Button:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceButton"), CreateGuiContent("Source Button"), typeof(Rewired.Platforms.UnityButton));
				DrawEnumPopupProperty(FindRelativeProperty(p, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
				break;
			case (int)HardwareElementSourceTypeWithHat.Key:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceKeyCode"), CreateGuiContent("Source Key"), typeof(UnityEngine.KeyCode));
				DrawEnumPopupProperty(FindRelativeProperty(p, "buttonAxisContribution"), CreateGuiContent("Axis Contribution"), typeof(Pole));
				break;
			case (int)HardwareElementSourceTypeWithHat.CustomCalculation:
				DrawFallbackAxisSourceFields(p);
				DrawObjectFieldProperty(FindRelativeProperty(p, "customCalculation"), CreateGuiContent("Custom Calculation"), typeof(CustomCalculation), false);
				// The nested source-data list sits inside a window-skinned vertical block, and
				// each of its entries is drawn by
				// DrawFallbackArrayElement_CustomCalculationSourceData.
				BeginVerticalLayout(GetWindowStyle(GetGuiSkin()), new GUILayoutOption[0]);
				DrawArrayStackSimple(FindRelativeProperty(p, "customCalculationSourceData"), CreateGuiContent("Custom Source Data"), "Custom Source Data Entry", DrawFallbackArrayElement_CustomCalculationSourceData_Delegate, true, true);
				EndVerticalLayout();
				break;
			// Any other type, such as Hat, gets only a notice for axes.
			default:
				DrawInfoBox("Source type not currently supported.");
				break;
			}

			// The data format and polling fields are drawn for every source type, including the
			// unsupported default.
			DrawEnumPopupProperty(FindRelativeProperty(p, "axisInfo._dataFormat"), CreateGuiContentWithTooltip("Axis Data Format", "The type of data this axis returns.\n\nAbsolute: Returns the current value of the axis every update. Most joysticks are Absolute.\nRelative: Returns change in axis value every update. Use this for axes that return delta values."), typeof(AxisDataFormat));
			DrawToggleProperty(FindRelativeProperty(p, "axisInfo._excludeFromPolling"), CreateGuiContentWithTooltip("Exclude From Polling", "Excludes this axis from polling. Enable this for axes that do not return easily user-controller values such as axes used for gyroscopes and accelerometers."));
		}

		private void DrawFallbackAxisSourceFields(SerializedProperty p)
		{
			// Dead zone is given a 0 to 1 range, and the three calibration values are each given
			// -1 to 1.
			DrawEnumPopupProperty(FindRelativeProperty(p, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
			DrawToggleProperty(FindRelativeProperty(p, "invert"), CreateGuiContent("Invert"));
			DrawFloatFieldProperty(FindRelativeProperty(p, "axisDeadZone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
			DrawToggleProperty(FindRelativeProperty(p, "calibrateAxis"), CreateGuiContentWithTooltip("Calibrate Axis", "Adjust min, max, and zero values."));
			// The zero, min and max fields appear only while calibrateAxis is set. Their stored
			// values stay in place when it is cleared.
			if(GetBoolValue(FindRelativeProperty(p, "calibrateAxis")))
			{
				DrawFloatFieldProperty(FindRelativeProperty(p, "axisZero"), CreateGuiContent("Axis Zero"), -1.0f, 1.0f);
				DrawFloatFieldProperty(FindRelativeProperty(p, "axisMin"), CreateGuiContent("Axis Min"), -1.0f, 1.0f);
				DrawFloatFieldProperty(FindRelativeProperty(p, "axisMax"), CreateGuiContent("Axis Max"), -1.0f, 1.0f);
			}
		}

		/// <summary>
		/// This is the button counterpart of the axis drawer. It applies the same null and
		/// identifier guards, then shows fields per source type.
		/// </summary>
		private void DrawFallbackArrayElement_Buttons(SerializedProperty sp, int i)
		{
			if(sp == null) return;

			SerializedProperty p = GetArrayElementAtIndex(sp, i);
			if(p == null) return;

			string[] elementIdentifierNames = null;
			int[] elementIdentifierIds = null;
			if(GetMappableElementIdentifierInfo(owner, ref elementIdentifierNames, ref elementIdentifierIds) == 0)
			{
				DrawInfoBox("No mappable Element Idenfiers found!");
				return;
			}
			DrawEnumPopupWithNames(FindRelativeProperty(p, "elementIdentifier"), CreateGuiContent("Element Identifier"), elementIdentifierNames, elementIdentifierIds);

			int sourceType = 0;
			DrawEnumPopupIndexed(FindRelativeProperty(p, "sourceType"), CreateGuiContent("Source Type"), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
			switch(sourceType)
			{
			case (int)HardwareElementSourceTypeWithHat.Axis:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceAxis"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.UnityAxis));
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceAxisPole"), CreateGuiContent("Source Axis Pole"), typeof(Pole));
				// For an axis source, the pole selects which direction of the axis counts, and the
				// dead zone gates presses.
				DrawFloatFieldProperty(FindRelativeProperty(p, "axisDeadZone"), CreateGuiContentWithTooltip("Dead Zone", "If axis value is within the dead zone, it will not register a button press. Range: 0 - 1."), 0.0f, 1.0f);
				break;
			case (int)HardwareElementSourceTypeWithHat.Button:
				{
					// This flag chooses between a list of required source buttons and the single
					// sourceButton field.
					bool requireMultipleButtons = false;
					DrawToggleWithOutput(FindRelativeProperty(p, "requireMultipleButtons"), CreateGuiContentWithTooltip("Multiple Buttons", "This button requires multiple buttons be pressed to be activated."), ref requireMultipleButtons);
					if(requireMultipleButtons)
					{
						SerializedProperty requiredButtons = FindRelativeProperty(p, "requiredButtons");
						int requiredCount = GetArraySize(requiredButtons);
						// For example, with two stored entries, typing 4 resizes the array to 4,
						// but only rows 0 and 1 are drawn in this pass.
						int newRequiredCount = DrawIntValueField(CreateGuiContentWithTooltip("Required Buttons", "An array of source buttons required to activate this button."), requiredCount);
						if(newRequiredCount != requiredCount)
						{
							SetArraySize(requiredButtons, newRequiredCount);
						}
						// The loop runs to the smaller of the old and new counts. A larger new count
						// shows its extra rows on the next repaint, and a smaller one stops before
						// indexes that were just removed.
						for(int index = 0; index < Math.Min(requiredCount, newRequiredCount); index++)
						{
							// The path uses Unity's serialized array element form,
							// "name.Array.data[n]", to reach entry n directly.
							GUITools.DrawEnumPopup(FindRelativeProperty(p, "requiredButtons.Array.data[" + index + "]"), new GUIContent(index.ToString()), typeof(Rewired.Platforms.UnityButton));
						}
					}
					else
					{
						GUITools.DrawEnumPopup(p.FindPropertyRelative("sourceButton"), new GUIContent("Source Button"), typeof(Rewired.Platforms.UnityButton));
					}

					// The ignore list is independent of the multiple-buttons choice and can be
					// combined with either a single source button or required buttons.
					bool ignoreIfButtonsActive;
					GUITools.DrawToggle(p.FindPropertyRelative("ignoreIfButtonsActive"), new GUIContent("Ignore If Buttons Active", "Ignore this button if any of the other buttons are active."), out ignoreIfButtonsActive);
					if(ignoreIfButtonsActive)
					{
						SerializedProperty ignoreButtons = p.FindPropertyRelative("ignoreIfButtonsActiveButtons");
						int ignoreCount = ignoreButtons.arraySize;
						// The ignore list uses the same count-field resizing as the required
						// buttons list.
						int newIgnoreCount = GUITools.DragFieldTools.IntField(new GUIContent("Ignore Buttons", "An array of source buttons, which if any are active, this button will be ignored."), ignoreCount);
						if(newIgnoreCount != ignoreCount)
						{
							SerializedObjectTools.SetArraySize(ignoreButtons, newIgnoreCount);
						}
						// The loop bound is the smaller of the old and new counts, for the same reason
						// as the required buttons list above.
						for(int index = 0; index < Math.Min(ignoreCount, newIgnoreCount); index++)
						{
							GUITools.DrawEnumPopup(p.FindPropertyRelative("ignoreIfButtonsActiveButtons.Array.data[" + index + "]"), new GUIContent(index.ToString()), typeof(Rewired.Platforms.UnityButton));
						}
					}
				}
				break;
			case (int)HardwareElementSourceTypeWithHat.Hat:
				// A hat button reads two Unity axes and compares their pair of values against the
				// three active sets and the zero set below.
				GUITools.DrawEnumPopup(p.FindPropertyRelative("unityHat_sourceAxis1"), new GUIContent("Source Axis 1"), typeof(Rewired.Platforms.UnityAxis));
				GUITools.DrawEnumPopup(p.FindPropertyRelative("unityHat_sourceAxis2"), new GUIContent("Source Axis 2"), typeof(Rewired.Platforms.UnityAxis));
				GUITools.DrawVector2Field(p.FindPropertyRelative("unityHat_isActiveAxisValues1"), new GUIContent("Is Active 1", "Required axis values to make this button active. If any of the 3 value sets is true, button will be active."));
				GUITools.DrawVector2Field(p.FindPropertyRelative("unityHat_isActiveAxisValues2"), new GUIContent("Is Active 2", "Required axis values to make this button active. If any of the 3 value sets is true, button will be active."));
				GUITools.DrawVector2Field(p.FindPropertyRelative("unityHat_isActiveAxisValues3"), new GUIContent("Is Active 3", "Required axis values to make this button active. If any of the 3 value sets is true, button will be active."));
				GUITools.DrawVector2Field(p.FindPropertyRelative("unityHat_zeroValues"), new GUIContent("Zero Values", "The zero state of this hat. Axis1/Axis2 values."));
				GUITools.DrawToggle(p.FindPropertyRelative("unityHat_checkNeverPressed"), new GUIContent("Check Never Pressed", "Unity's buggy hat handling causes some hats to have a different zero value before the first time the hat is pressed. Set an axis1/axis2 zero value to filter out phantom presses before the user first uses the hat."));
				// The extra never-pressed zero values are shown only while this check is enabled.
				if(p.FindPropertyRelative("unityHat_checkNeverPressed").boolValue)
				{
					GUITools.DrawVector2Field(p.FindPropertyRelative("unityHat_neverPressedZeroValues"), new GUIContent("Never Pressed Zero Values", "The intial zero state of this hat before user interaction. Axis1/Axis2 value."));
				}
				break;
			case (int)HardwareElementSourceTypeWithHat.Key:
				GUITools.DrawEnumPopup(p.FindPropertyRelative("sourceKeyCode"), new GUIContent("Source Key"), typeof(UnityEngine.KeyCode));
				break;
			// Unlike the axis drawer, a custom-calculation button shows no range, dead zone or
			// calibration fields, only the calculation object and its source list.
			case (int)HardwareElementSourceTypeWithHat.CustomCalculation:
				GUITools.DrawObjectField(p.FindPropertyRelative("customCalculation"), new GUIContent("Custom Calculation"), typeof(CustomCalculation), false);
				// BeginVertical and EndVertical must stay paired for Unity's layout, so nothing
				// between them may return early.
				UnityEngine.GUILayout.BeginVertical(UnityEngine.GUI.skin.window, new UnityEngine.GUILayoutOption[0]);
				GUITools.DrawArrayStack(p.FindPropertyRelative("customCalculationSourceData"), new GUIContent("Custom Source Data"), "Custom Source Data Entry", DrawFallbackArrayElement_CustomCalculationSourceData_Delegate, true, true);
				UnityEngine.GUILayout.EndVertical();
				break;
			default:
				GUITools.DragFieldTools.Label("Source type not currently supported.");
				break;
			}

			// The polling exclusion is drawn for every source type, whichever branch ran.
			GUITools.DrawToggle(p.FindPropertyRelative("buttonInfo._excludeFromPolling"), new GUIContent("Exclude From Polling", "Excludes this button from polling. Enable this for buttons that do not return easily user-controller values such as multi-stage buttons or buttons that activate by touch and press."));
		}

		/// <summary>
		/// Draws one custom-calculation source entry. One sourceElement property is shown as a
		/// Unity axis, a Unity button or a key code, depending on the selected type.
		/// </summary>
		private void DrawFallbackArrayElement_CustomCalculationSourceData(SerializedProperty sp, int i)
		{
			if(sp == null) return;

			SerializedProperty p = GetArrayElementAtIndex(sp, i);
			if(p == null) return;

			int sourceType = 0;
			DrawEnumPopupIndexed(FindRelativeProperty(p, "sourceType"), CreateGuiContentWithTooltip("Source Type", "The source hardware element type this axis is drawn from."), typeof(HardwareElementSourceTypeWithHat), ref sourceType);
			switch(sourceType)
			{
			// Only axis sources also show range, dead zone and invert.
			case (int)HardwareElementSourceTypeWithHat.Axis:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceElement"), CreateGuiContent("Source Axis"), typeof(Rewired.Platforms.UnityAxis));
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceAxisRange"), CreateGuiContent("Source Axis Range"), typeof(AxisRange));
				DrawFloatFieldProperty(FindRelativeProperty(p, "deadzone"), CreateGuiContent("Dead Zone"), 0.0f, 1.0f);
				DrawToggleProperty(FindRelativeProperty(p, "invert"), CreateGuiContent("Invert"));
				break;
			case (int)HardwareElementSourceTypeWithHat.Button:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceElement"), CreateGuiContent("Source Button"), typeof(Rewired.Platforms.UnityButton));
				break;
			case (int)HardwareElementSourceTypeWithHat.Key:
				DrawEnumPopupProperty(FindRelativeProperty(p, "sourceElement"), CreateGuiContent("Source Key"), typeof(UnityEngine.KeyCode));
				break;
			// Any other type, such as Hat or CustomCalculation, shows a notice instead of fields.
			default:
				DrawInfoBox("Source type not currently supported.");
				break;
			}
		}

		/// <summary>
		/// Draws entry i of a product-name string array as a text field bound directly to that
		/// element.
		/// </summary>
		private void DrawOuyaProductNameElement(SerializedProperty sp, int i)
		{
			if(sp == null) return;

			SerializedProperty p = GetArrayElementAtIndex(sp, i);
			if(p == null) return;

			DrawTextFieldProperty(p, CreateGuiContent("Product Name"), false, null, -1);
		}
	}
}
