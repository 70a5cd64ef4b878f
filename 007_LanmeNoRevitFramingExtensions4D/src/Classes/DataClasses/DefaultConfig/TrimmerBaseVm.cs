/*
 * Builds the trimmer rule parameters for one step of a component and adds them to that component's
 * RuleParameters, then keeps the second-row option in step with later edits. Each parameter is
 * named GroupName plus a key plus the step index, so SecondRowTrimmerTypeVisible can get the index
 * back from a changed parameter's name and look up its sibling parameters. The handler works for
 * an index only after the stud count, row count, position and second-row position parameters for
 * that index have all been added. Its signature fits PropertyChangedEventHandler.
 */
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using OpeningModel.Configurations.LayeredTypes;
    using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
    public class TrimmerBaseVm
    {
        /// <summary>
        /// Every parameter this class creates is added to this component's RuleParameters, and the
        /// handler reads from the same collection, with its GroupName as the name prefix.
        /// </summary>
        ComponentWithLayeredTypesVM component;

        public TrimmerBaseVm(ComponentWithLayeredTypesVM component)
        {
            this.component = component;
        }

        /// <summary>
        /// Добавляет в компонент рул. параметр с количеством стоек для типа рамы в ступени.
        /// </summary>
        /// <param name="layeredType">Тип рамы.</param>
        /// <param name="index">Номер ступени в компоненте.</param>
        public void AddTrimmerStudCountRule
            (SerializedTypeByDepthAndCount layeredType, int index, string caption = "", bool addRightStudCount=false)
        {
            RuleParameterExtended rp = new RuleParameterExtended();
            // For example, GroupName "G" with index 2 gives "GTrimmerStudCount2", and the handler
            // parses the 2 back out of that name.
            rp.Name = component.GroupName + "TrimmerStudCount" + index.ToString();
            rp.ValueString = Convert.ToString(layeredType.StudCount);
            // An empty or whitespace caption falls back to the localized default, while the
            // right-side caption is always localized.
            if (string.IsNullOrWhiteSpace(caption))
            {
                caption = Localization.GetString("globalCaptionTrimmerStudCount");
            }
            // Every caption built in this class starts with ComponentWithTypeVM.GroupIdent.
            rp.Caption = ComponentWithTypeVM.GroupIdent + caption;
            rp.SetDataType(typeof(int));
            component.RuleParameters.Add(rp);

            // The right-side count is optional, and the handler treats a missing one as 0.
            if (addRightStudCount)
            {
                rp = new RuleParameterExtended();
                rp.Name = component.GroupName + "TrimmerStudCountRight" + index.ToString();
                rp.ValueString = Convert.ToString(layeredType.StudCountRight);
                rp.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionTrimmerStudCountRight");
                rp.SetDataType(typeof(int));
                component.RuleParameters.Add(rp);
            }
        }

        /// <summary>
        /// Добавляет в компонент рул. параметр с количеством дополнительных перемычек.
        /// </summary>
        /// <param name="layeredType">Тип перемычки в ступени.</param>
        /// <param name="index">Номер ступени.</param>
        public void AddTrimmerRowCountRule
            (SerializedTrimmerItem layeredType, int index)
        {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = component.GroupName + "TrimmerRowCount" + index.ToString();
            rp.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionTrimmerRowCount");
            
            // A row count of 0 is raised to 1 on the passed item itself, so the parameter never
            // starts below the minimum of 1 in its range string.
            if (layeredType.RowCount == 0)
            {
                layeredType.RowCount = 1;
            }
            rp.ValueString = Convert.ToString(layeredType.RowCount);
            
            rp.SetDataType(typeof(int));
            // Rows start limited to 1..2, and SecondRowTrimmerTypeVisible switches this string
            // between maximum 2 and maximum 3.
            rp.ToolTipDescription = "maximum2;minimum1";
            component.RuleParameters.Add(rp);
        }
        /// <summary>
        /// Добавляет в компонент рул. параметр расположения доп. перемычек в ступени.
        /// </summary>
        /// <param name="layeredType">Тип перемычки в ступени.</param>
        /// <param name="index">Номер ступени.</param>
        public void AddTrimmerPositionRule
            (SerializedTrimmerItem layeredType, int index, bool allowSplitted=false)
        {
            RuleParameterExtended rp = new RuleParameterExtended();
            rp.Name = component.GroupName + "TrimmerType" + index.ToString();
            rp.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionTrimmerPosition");
            
            // Options come from every TrimmerType except BottomFrameToSill and HeaderToTopFrame;
            // split-sill values and SillToSplittedHeader are offered only when allowSplitted is
            // set, and each option must also pass IsTrimmerPossiotionAllowedInThisTool. The key is
            // the enum name and the text is its description.
            foreach (TrimmerType item in Enum.GetValues(typeof(TrimmerType)))
            {
                switch (item)
                {
                    case TrimmerType.BottomFrameToSill: break;
                    case TrimmerType.HeaderToTopFrame: break;
                    default:
                        {
                            bool add = true;
                            if (item.IsSplitedSill() || item == TrimmerType.SillToSplittedHeader)
                            {
                                add = allowSplitted;
                            }
                            if (add && item.IsTrimmerPossiotionAllowedInThisTool())
                            {
                                rp.AddKeyValue(Enum.GetName(typeof(TrimmerType), item), item.GetDescription(), "");
                            }
                        }
                        break;
                }

                
            }
            
            // The value is stored as the enum name so the handler can turn it back with
            // Enum.Parse.
            rp.ValueString = Enum.GetName(typeof(TrimmerType), layeredType.TrimmerPosition);
            rp.SetDataType(typeof(string));
            component.RuleParameters.Add(rp);
        }
        /// <summary>
        /// Добавляет в компонент рул. параметр расположения 2-го ряда доп. перемычек в ступени.
        /// </summary>
        /// <param name="layeredType">Тип перемычки в ступени.</param>
        /// <param name="index">Номер ступени.</param>
        public void AddSecondRowTrimmerPositionRule
            (SerializedTrimmerItem layeredType, int index)
        {
            RuleParameterExtended rp = new RuleParameterExtended();
            // Uses the same rule as the handler's rowVisibility: more than one row, at least one
            // stud on either side, and a main position that passes
            // IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop.
            rp.IsVisible = layeredType.RowCount>1 && (layeredType.StudCount > 0 || layeredType.StudCountRight > 0 )
                && layeredType.TrimmerPosition.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop();
            rp.Name = component.GroupName + "SecondRowTrimmerType" + index.ToString();
            rp.Caption = ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionSecondRowTrimmerPosition");

            // Any stored second-row position other than these three is reset to
            // BottomFrameToTopFrame on the item itself.
            if (layeredType.InternalSecondRowTrimmerPossition != TrimmerType.BottomFrameToTopFrame && 
                layeredType.InternalSecondRowTrimmerPossition != TrimmerType.BottomFrameToSill &&
                layeredType.InternalSecondRowTrimmerPossition != TrimmerType.BottomFrameToHeader)
            {
                layeredType.InternalSecondRowTrimmerPossition = TrimmerType.BottomFrameToTopFrame;
            }
            // No ValueString is set here; the options and the starting position are passed to
            // TrimmerVM.FillSecondRowTrimmePossitionValidOptions.
            TrimmerVM.FillSecondRowTrimmePossitionValidOptions(rp, layeredType.InternalSecondRowTrimmerPossition);

            rp.SetDataType(typeof(string));
            component.RuleParameters.Add(rp);
        }

        /// <summary>
        /// Променяет видимость второго ряда перемычек в компоненте при смене рул. параметров.
        /// </summary>
        public void SecondRowTrimmerTypeVisible(object sender, PropertyChangedEventArgs e)
        {
            // Any exception is swallowed, for example from First when a sibling parameter for the
            // index is missing, or from a value that cannot be parsed. Changes made before the
            // failure stay in place.
            try
            {
                if (sender is RuleParameterExtended rp)
                {
                    // With a non-empty GroupName "G", "GSecondRowTrimmerType2" does not contain
                    // "GTrimmerType", so editing the second-row parameter does not pass this test.
                    // With an empty GroupName it passes, but stripping the names leaves
                    // "SecondRow2", which fails to parse.
                    if (rp.Name.Contains(component.GroupName + "TrimmerType") ||
                         rp.Name.Contains(component.GroupName + "TrimmerRowCount") ||
                         rp.Name.Contains(component.GroupName + "TrimmerStudCount") ||
                         rp.Name.Contains(component.GroupName + "TrimmerStudCountRight"))
                    {
                        int index = -1;
                        // StudCountRight is stripped before StudCount; in the other order
                        // "GTrimmerStudCountRight3" would become "Right3" and fail to parse.
                        if (int.TryParse(rp.Name.Replace(component.GroupName + "TrimmerType", "")
                                                .Replace(component.GroupName + "TrimmerRowCount", "")
                                                .Replace(component.GroupName+ "TrimmerStudCountRight", "")
                                                .Replace(component.GroupName + "TrimmerStudCount", ""),
                            out index))
                        {
                            int studCount = component.RuleParameters.FindParameter(component.GroupName + "TrimmerStudCount" + index.ToString()).GetValueInteger();
                            int studCountRight = 0;
                            // The right-side stud count stays 0 when that parameter was never
                            // added.
                            if (component.RuleParameters.FindParameter(component.GroupName + "TrimmerStudCountRight" + index.ToString()) is RuleParameterExtended r)
                            {
                                studCountRight = r.GetValueInteger();
                            }
                            bool studsExists = studCount > 0 || studCountRight>0;
                            RuleParameterExtended rtrg = component.RuleParameters.
                                            First(x => x.Name == component.GroupName + "TrimmerRowCount" + index.ToString());
                            int rowCount = rtrg.GetValueInteger();
                            TrimmerType type = Enum.Parse<TrimmerType>(component.RuleParameters.
                                            First(x => x.Name == component.GroupName + "TrimmerType" + index.ToString())
                                            .GetValueString());
                            // Uses the same visibility rule that AddSecondRowTrimmerPositionRule
                            // applied at creation, here worked out from the current parameter
                            // values.
                            var rowVisibility = rowCount > 1 & studsExists && type.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop();
                            RuleParameterExtended rp2 = component.RuleParameters.
                                            First(x => x.Name == component.GroupName + "SecondRowTrimmerType" + index.ToString());
                            rp2.IsVisible = rowVisibility;
                            TrimmerType type2 = Enum.Parse<TrimmerType>(rp2.GetValueString());
                            // Only the local starting value changes: a BottomFrameToTopFrame
                            // second row under a BottomFrameToHeader main row is offered as
                            // BottomFrameToHeader.
                            if (type2 == TrimmerType.BottomFrameToTopFrame && type == TrimmerType.BottomFrameToHeader)
                            {
                                type2 = TrimmerType.BottomFrameToHeader;
                            }
                            // With three visible rows and a main row of BottomFrameToTopFrame, the
                            // second row starts at BottomFrameToSill, and both the header and
                            // top-frame choices are left out.
                            if (rowCount == 3 && rowVisibility && type == TrimmerType.BottomFrameToTopFrame)
                            {
                                TrimmerVM.FillSecondRowTrimmePossitionValidOptions(rp2, TrimmerType.BottomFrameToSill, excludeBottomFrameToHeader:true, excludeBottomFrameToTopFrame:true);
                            }
                            else
                            {
                                // Otherwise the third argument tells whether the main position is
                                // BottomFrameToHeader.
                                bool header = type is TrimmerType.BottomFrameToHeader;
                                TrimmerVM.FillSecondRowTrimmePossitionValidOptions(rp2, type2, header);
                            }
                            // Three rows are allowed only while the second row is visible under a
                            // BottomFrameToTopFrame main row. In every other case the limit drops
                            // to 2 and a larger count is cut back; for example, a row count of 3
                            // becomes 2 when the main position changes to BottomFrameToHeader.
                            if (rowVisibility && type == TrimmerType.BottomFrameToTopFrame)
                            {
                                // The range string is written only when it differs from the
                                // current one.
                                if (rtrg.ToolTipDescription != "maximum3;minimum1")
                                {
                                    rtrg.ToolTipDescription = "maximum3;minimum1";
                                }
                            }
                            else
                            {
                                if ( rowCount>2)
                                {
                                    rtrg.ValueString = Convert.ToString(2);
                                }
                                if (rtrg.ToolTipDescription != "maximum2;minimum1")
                                {
                                    rtrg.ToolTipDescription = "maximum2;minimum1";
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
    } 
}
