/*
 * Keeps the framing defaults form's rule parameters consistent with one another.
 * CopyValuesSetChanged and CopyValuesSetReadOnly pass a changed rule name, or the copy-values and
 * depth-by-core flags, through CommonSettingsVm to the stud, plate, nogging, bracing, join, ridge
 * and additional-element groups. Each group belongs to either a vertical set or a horizontal set.
 * VerticalStudPropertyChanged reacts to stud spacing edits: Start recalculates the DGL1 and DGR1
 * offsets, then End or Both copies them into the spacing view model, depending on the chosen
 * spacing type. SetTypePreviewImage renders the selected beam type's Revit preview into the
 * window. Most steps sit in empty catch blocks, so a failure leaves values unchanged and does not
 * reach the caller.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Passes a change to the rule called name on to every group that shares common settings.
        /// The first argument to CommonSettingsVm.CopyValuesSetChanged is true for plates, standard
        /// noggings and vertical free noggings, and false for the other groups. Each try block
        /// stands alone: an exception skips the rest of that block only, so later blocks still
        /// receive the change.
        /// </summary>
        private void CopyValuesSetChanged(string name, bool vertical, bool horizontal)
        {
            if (horizontal)
            {
                try
                {
                    // Plate rule sets carry no group name, so an empty string is passed. Standard
                    // nogging items supply their own RuleParameters and GroupName.
                    _plateVmsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(true, x, "", name));
                    StandartNoggingsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name));
                }
                catch
                {
                }
            }
            if (vertical)
            {
                try
                {
                    // Stud defaults get their own try block, so a failure here does not stop
                    // bracing, joins and noggings from updating.
                    CommonSettingsVm.CopyValuesSetChanged(false, _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters, _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, name);
                }
                catch
                {
                }
                // Bracing and corner bracing never receive changes to ruleDepthByCore,
                // ruleBeamType, ruleWidth or ruleDepth; any other rule name reaches them. These
                // two calls have no try of their own, so an exception here leaves the method and
                // the later vertical groups are not updated.
                if (name != "ruleDepthByCore" && name != "ruleBeamType" && name != "ruleWidth" && name != "ruleDepth")
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, _bracingInfoVM.RuleParameters, _bracingInfoVM.GroupName, name);
                    CommonSettingsVm.CopyValuesSetChanged(false, _bracingCornerInfoVM.RuleParameters, _bracingCornerInfoVM.GroupName, name);
                }
                try
                {
                    // The brace group passes its single parameter set twice, under
                    // CommonTypeInfoBase and HorizontalTypeVm, so both sub-groups inside it are
                    // reached.
                    CommonSettingsVm.CopyValuesSetChanged(false, _bracingGroupInfoVM.RuleParameters, "CommonTypeInfoBase", name);
                    CommonSettingsVm.CopyValuesSetChanged(false, _bracingGroupInfoVM.RuleParameters, "HorizontalTypeVm", name);
                    // Every join manager is visited for the CommonTypeInfoBase group. The L, free,
                    // both-ends and V managers are visited again below for LNonRotatableType,
                    // while T joins get only this first pass.
                    LJoinsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name));
                    TJoinsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name));
                    VJoinsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name));
                    FreeJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name));
                    _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name));

                    LJoinsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name));
                    FreeJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name));
                    _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name));
                    VJoinsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name));

                    // Vertical nogging items supply their own group names, unlike the join
                    // managers, which use the fixed group names above.
                    VerticalNoggingsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x.RuleParameters, x.GroupName, name));
                }
                catch
                {
                }

                try
                {
                    // Ridge rule sets, like plates, have no group name, and a missing ridge
                    // manager is skipped through the null-conditional call.
                    _ridgeVmsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(false, x, "", name));
                }
                catch
                {
                }

                try
                {
                    // Vertical free noggings belong to the vertical branch but pass true as the
                    // first argument, the same value used for the horizontal groups.
                    VerticalFreeNoggingsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name));
                    CommonSettingsVm.CopyValuesSetChanged(false, _verAdditionalElementInfoVM.RuleParameters, _verAdditionalElementInfoVM.GroupName, name);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies the copy-values and depth-by-core flags through CommonSettingsVm.SetForAll. A
        /// set is updated when setForAllIsTrue holds, or when copyValues and onlyDepthByCore are
        /// both false. Example: setForAllIsTrue false with copyValues true skips the set, while all
        /// three false still runs it. The outer try means an exception outside the inner blocks
        /// also skips the horizontal set.
        /// </summary>
        private void CopyValuesSetReadOnly(bool copyValues, bool onlyDepthByCore = false, bool setForAllIsTrue = true, bool vertical = true, bool horizontal = true)
        {
            try
            {
                if (vertical)
                {
                    if (setForAllIsTrue || (!copyValues && !onlyDepthByCore))
                    {
                        // Unlike CopyValuesSetChanged, this path updates neither bracing nor brace
                        // group settings.
                        CommonSettingsVm.SetForAll(false, _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters, _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, copyValues, onlyDepthByCore);
                        LJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                        TJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                        VJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                        FreeJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                        _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                        try
                        {
                            LJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore));
                            FreeJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore));
                            _bothFrameEndsModifyVm?.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore));
                            VJoinsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "LNonRotatableType", copyValues, onlyDepthByCore));
                        }
                        catch
                        {
                        }

                        try
                        {
                            _ridgeVmsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x, "", copyValues, onlyDepthByCore));
                        }
                        catch
                        {
                        }

                        // Vertical noggings pass false, while vertical free noggings on the next
                        // call pass true, matching CopyValuesSetChanged.
                        VerticalNoggingsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(false, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore));
                        VerticalFreeNoggingsManager.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore));
                        // The null-conditional access passes null rule parameters and a null group
                        // name to SetForAll when the additional element view model is absent.
                        CommonSettingsVm.SetForAll(false, _verAdditionalElementInfoVM?.RuleParameters, _verAdditionalElementInfoVM?.GroupName, copyValues, onlyDepthByCore);
                    }
                }

                if (horizontal)
                {
                    if (setForAllIsTrue || (!copyValues && !onlyDepthByCore))
                    {
                        try
                        {
                            // Plates and standard noggings pass true as the first argument, just
                            // as they do in CopyValuesSetChanged.
                            _plateVmsManager?.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(true, x, "", copyValues, onlyDepthByCore));
                            StandartNoggingsManager.ExecuteOnRuleParameters(x => CommonSettingsVm.SetForAll(true, x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles changes to stud rule parameters. The event args are never read, so the
        /// constructor can call this with null to apply the initial spacing state. Only a
        /// RuleParameterExtended sender is handled, and an edit to SPLM or SPACING just
        /// recalculates DGL1 and DGR1.
        /// </summary>
        public void VerticalStudPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is RuleParameterExtended ruleParameters)
                {
                    if (ruleParameters.Name == "SPLM" || ruleParameters.Name == "SPACING")
                    {
                        Start();
                        return;
                    }

                    // A spacing type change first recalculates the offsets, then parses
                    // ValueString as a SpacingType. If parsing fails, nothing further happens.
                    if (ruleParameters.Name == "ruleStudSpacingVM")
                    {
                        Start();
                        if (Enum.TryParse<Config.SpacingType>(ruleParameters.ValueString, out var spacingType))
                        {
                            // SPACING becomes visible and editable for every parsed type. Only
                            // FreeBoth hides it and makes it read-only again below.
                            var vm = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                                .First(x => x.Name == "SPACING");
                            if (vm != null)
                            {
                                vm.IsVisible = true;
                                vm.ReadOnly = false;
                            }

                            // ValueObject should hold the spacing view model. If it holds another
                            // type, verticalSpacingVm is null, and End and Both check for that and
                            // do nothing; Start never reads its argument.
                            var verticalSpacingVm = ruleParameters.ValueObject as Config.VerticalSpacingVM;
                            // Start, ElementInCenter, SpacingInCenter and LastCentered only run
                            // the offset recalculation again. End and FirstCentered copy offsets
                            // through End, and Both copies them through Both.
                            switch (spacingType)
                            {
                                case Config.SpacingType.Start:
                                case Config.SpacingType.ElementInCenter:
                                case Config.SpacingType.SpacingInCenter:
                                case Config.SpacingType.LastCentered:
                                    Start(verticalSpacingVm);
                                    break;
                                case Config.SpacingType.End:
                                case Config.SpacingType.FirstCentered:
                                    End(verticalSpacingVm);
                                    break;
                                case Config.SpacingType.Both:
                                    Both(verticalSpacingVm);
                                    break;
                                case Config.SpacingType.FreeBoth:
                                    if (vm != null)
                                    {
                                        vm.IsVisible = false;
                                        vm.ReadOnly = true;
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reacts only when the sender is the whole ObservableCollectionEx of rule parameters, not
        /// a single parameter within it.
        /// </summary>
        public void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is ObservableCollectionEx<RuleParameterExtended> ruleParameters)
                {
                    SetTypePreviewImage(ruleParameters);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes the window's type preview only when the collection has a visible ruleParG
        /// parameter. The first parameter whose name contains ruleBeamType supplies the string
        /// passed to Document.GetElement, which resolves an element by its unique id. A result that
        /// is not an ElementType leaves the preview unchanged.
        /// </summary>
        public void SetTypePreviewImage(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                if (ruleParameters != null)
                {
                    var ruleParG = ruleParameters.FindParameter("ruleParG");
                    if (ruleParG != null && ruleParG.IsVisible)
                    {
                        var beamTypeParameter = ruleParameters.First(x => x.Name.Contains("ruleBeamType"));
                        if (beamTypeParameter != null)
                        {
                            var beamType = _doc.GetElement(beamTypeParameter.ValueString) as ElementType;
                            if (beamType != null)
                            {
                                // Revit renders a 128 by 128 preview as a System.Drawing bitmap,
                                // and the using block disposes it. A null result leaves the
                                // preview unchanged.
                                using (System.Drawing.Bitmap bitmap = beamType.GetPreviewImage(new System.Drawing.Size(128, 128)))
                                {
                                    if (bitmap != null)
                                    {
                                        // GetHbitmap creates a GDI bitmap that the caller must
                                        // free, so DeleteObject runs in the finally block even
                                        // when the WPF conversion throws.
                                        IntPtr hBitmap = bitmap.GetHbitmap();
                                        try
                                        {
                                            // The BitmapSource is built from the GDI bitmap at 128
                                            // by 128 and assigned to the window, after which the
                                            // handle is released.
                                            _formWindow.ImageTypePreview = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                                                hBitmap,
                                                                IntPtr.Zero,
                                                                System.Windows.Int32Rect.Empty,
                                                                BitmapSizeOptions.FromWidthAndHeight(128, 128));
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                DeleteObject(hBitmap);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the calculated offsets for the End and FirstCentered types. When FormDefaultConfig
        /// is set, only DGR1 is copied from the stud defaults and DGL1 is set to an empty string;
        /// otherwise both are copied. This method has no try, so a missing DGL1 or DGR1 parameter
        /// throws to the caller, where VerticalStudPropertyChanged catches it.
        /// </summary>
        private void End(Config.VerticalSpacingVM vm)
        {
            if (vm != null)
            {
                if (vm.FormDefaultConfig)
                {
                    vm.RuleCalculatedDGR1.ValueString =
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1")
                            .ValueString;
                    vm.RuleCalculatedDGL1.ValueString = "";
                }
                else
                {
                    vm.RuleCalculatedDGL1.ValueString =
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1")
                            .ValueString;
                    vm.RuleCalculatedDGR1.ValueString =
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1")
                            .ValueString;
                }
            }
        }

        /// <summary>
        /// For the Both type, both calculated offsets take the value of the stud defaults' DGL1
        /// parameter.
        /// </summary>
        private void Both(Config.VerticalSpacingVM vm)
        {
            try
            {
                if (vm != null)
                {
                    vm.RuleCalculatedDGL1.ValueString =
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1")
                            .ValueString;
                    vm.RuleCalculatedDGR1.ValueString =
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1")
                            .ValueString;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recalculates the stud offsets DGL1 and DGR1 from the SPLM and SPACING rules and writes
        /// them back as lengths. The vm argument is not read. When _frame is null, no recalculation
        /// happens and both offsets are written as 0.
        /// </summary>
        private void Start(Config.VerticalSpacingVM vm = null)
        {
            try
            {
                // Each value is read through its rule parameter, with the matching stud defaults
                // field (SPLM or Spacing) passed in alongside the document.
                double spLm = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "SPLM")
                    .GetLenghtValueDoubleFromDoubleOfFractional(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.SPLM);
                double spacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                    .First(x => x.Name == "SPACING")
                    .GetLenghtValueDoubleFromDoubleOfFractional(_doc,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing);
                double dgl1 = 0;
                double dgr1 = 0;
                if (_frame != null)
                {
                    // RecalculateDGR1 takes the frame's side segments, the stud width, SPLM,
                    // spacing and a new FirsStudSpacingData, and returns both offsets.
                    RecalculateDGR1(_doc, _frame.SideSegments,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.Width,
                        spLm, spacing, new FirsStudSpacingData(), out dgl1, out dgr1);
                }

                // _valueChanging blocks a nested call, raised while DGL1 or DGR1 is being set,
                // from writing them again. That nested call skips the write entirely.
                if (!_valueChanging)
                {
                    _valueChanging = true;
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1")
                        .SetValueDoubleLength(_doc, dgl1, true);
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1")
                        .SetValueDoubleLength(_doc, dgr1, true);
                    _valueChanging = false;
                }
            }
            catch
            {
            }
        }

    }

}
