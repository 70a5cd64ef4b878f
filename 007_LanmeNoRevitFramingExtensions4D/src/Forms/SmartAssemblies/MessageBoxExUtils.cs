/*
 * Shows a dialog through MessageBoxExWPF and turns the user's choice into a callback. The first
 * overload offers one OK button plus a checkbox and runs the skip action only if the box was
 * ticked. The second offers Delete, Skip and OK buttons and dispatches on the returned button
 * name.
 */
using System;
using System.Collections.Generic;
using Ac.Mui;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using Brite.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;

public static class MessageBoxExUtils {
    public static void ShowWithSkipOption(string message, string skipButonCaption, Action skipAction) {
        var dialog = new MessageBoxExInfo {
            Text = message,
            Title = ConfigAppDomain.GetComponentDisplayName(),
            Icon = MessageBoxExIcons.Warning,
            Buttons = new List<MessageBoxExButton> {
                new MessageBoxExButton("OK", $"_{Localization.GetString("buttonOK")}")
            },
            UseOptionCheck = true,
            OptionCheckValue = false,
            OptionCheckText = skipButonCaption
        };
        // The return value is ignored. The checkbox state is read back from the dialog object
        // after Show returns.
        MessageBoxExWPF.Show(dialog, new MessageBoxWpfTemplates.SmartAssembliesMessageData {
            Zero = message,
            Tag = "Normal"
        });
        // If the box is left unticked, closing the dialog does nothing further.
        if (dialog.OptionCheckValue.Value) skipAction();
    }

    public static void ShowWithSkipOption(string message, string title, string okButtonCaption, string skipButonCaption, string deleteButtonCaption, Action skipAction, Action okAction, Action deleteAction) {
        var strResult = MessageBoxExWPF.Show(
            new MessageBoxExInfo {
                Text = message,
                Title = title,
                Icon = MessageBoxExIcons.Information,
                Buttons = new List<MessageBoxExButton>() {
                    new MessageBoxExButton("Delete", $"_{deleteButtonCaption}"),
                    new MessageBoxExButton("Skip", $"_{skipButonCaption}"),
                    new MessageBoxExButton("OK", $"_{okButtonCaption}")
                },
                UseOptionCheck = false
            },
            new MessageBoxWpfTemplates.SmartAssembliesMessageData {
                Zero = message,
                Tag = "Normal"
            }
        );
        // Any result other than "OK" or "Delete", including "Skip" or null, falls to skipAction,
        // so exactly one action runs per call.
        switch (strResult) {
            case "OK":
                okAction();
                break;
            case "Delete":
                deleteAction();
                break;
            default:
                skipAction();
                break;
        }
    }
}
