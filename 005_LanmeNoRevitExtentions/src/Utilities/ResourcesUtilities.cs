/*
 * Turns the image entries of a resource set into ListView items plus a matching ImageList that is
 * handed back through the ref parameter. Items and images are added together, so index i in one
 * matches index i in the other. An optional key list then picks and orders that subset. Any
 * failure returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Utilities;

public class ResourcesUtilities
{
     public static List<ListViewItem> GetImages(ResourceManager resourceManager, ref ImageList ImageListImagesLarge, bool showText, List<string> pictureSort)
    {
        try
        {
            // A fresh list is filled first, so the caller's ImageList is only replaced after a
            // successful run; only its ImageSize is reused.
            var ImageListImagesLarge1 = new ImageList();
            ImageListImagesLarge1.ImageSize = ImageListImagesLarge.ImageSize;
            ImageListImagesLarge1.Images.Clear();
            // createIfNotExists loads the set if it is not loaded yet, and tryParents falls back
            // to parent cultures for entries the current culture lacks.
            var resourceSet = resourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            var imageItems = new List<ListViewItem>();
            foreach (DictionaryEntry entry in resourceSet)
            {
                var image = entry.Value as Image;
                // Non-image resources such as strings are skipped and produce no item.
                if (image != null)
                {
                    var item = new ListViewItem();
                    if (showText)
                    {
                        item.Text = entry.Key.ToString();
                    }
                    else
                    {
                        item.Text = "";
                    }

                    item.ImageKey = entry.Key.ToString();
                    imageItems.Add(item);
                    // Adding the image in the same step as its item keeps both lists aligned by
                    // index, which the sorting loop below relies on.
                    ImageListImagesLarge1.Images.Add(entry.Key.ToString(), image);
                }
            }

            if (pictureSort != null)
            {
                List<ListViewItem> resultImageItems = new List<ListViewItem>();
                // The caller's ImageList is replaced by one that holds only the keys listed in
                // pictureSort.
                ImageListImagesLarge = new ImageList();
                ImageListImagesLarge.ImageSize = ImageListImagesLarge1.ImageSize;
                // Output follows pictureSort order and drops images it does not name. With images
                // A, B and C and pictureSort ["C","A"], the result is C then A, and B is left out.
                foreach (var XifKey in pictureSort)
                {
                    for (var i = 0; i < ImageListImagesLarge1.Images.Count; i++)
                    {
                        var ikey = ImageListImagesLarge1.Images.Keys[i].ToString();
                        if (XifKey == ikey)
                        {
                            var image = ImageListImagesLarge1.Images[i];
                            ImageListImagesLarge.Images.Add(XifKey, image);
                            resultImageItems.Add(imageItems[i]);
                            break;
                        }
                    }
                }

                return resultImageItems;
            }

            // With no sort list, every image is returned in the order the resource set enumerated
            // it.
            ImageListImagesLarge = ImageListImagesLarge1;
            return imageItems;
        }
        catch (Exception)
        {
        }

        // Reached only after an exception, for example a null ImageList or ResourceManager; the
        // ref parameter keeps its original value.
        return null;
    }
     
    internal static ResourceManager GetResourceManager(List<ResourceManager> listResourceManager, string baseName)
    {
        try
        {
            // Returns the first manager whose BaseName matches exactly; a null list throws, is
            // caught and ends up as null.
            foreach (var resourceManager in listResourceManager)
            {
                if (resourceManager.BaseName == baseName)
                {
                    return resourceManager;
                }
            }
        }
        catch (Exception)
        {
        }

        return null;
    }
}
