/*
 * Attaches a saved image file to a rebar by setting the bar's image parameter to an ImageType,
 * reusing a matching type or else creating a linked one. RebarImageSetter matches by the name
 * derived from the file name. RebarImageSetterByIdentity matches by the identity key stored in
 * each image type's identifier parameter, read once into a map. Both do nothing when the element
 * is null or the file is missing, and both swallow any exception, which leaves the bar unchanged.
 */
using System.Collections.Generic;
using System.IO;

using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.WorkshopDrawings.Image
{
    public class RebarImageSetter
    {
        public static void Set(Element element, string imageFileName)
        {
            try
            {
                if (element != null && File.Exists(imageFileName))
                {
                    var imageType = element.Document
                        .GetElementByName<ImageType>(InputOutputUtilities.GetFileName(imageFileName));
                    if (imageType == null)
                    {
                        imageType = CreateImageType(element.Document, imageFileName);
                    }
                    else
                    {
                        // An image type of that name already exists, so Reload rereads the linked
                        // file and picks up the picture just saved over it.
                        imageType.Reload();
                    }
                    if (imageType != null)
                        element.SetParameterValue(BuiltInParameter.REBAR_ELEM_IMAGE, imageType.Id);
                }
            }
            catch { }
        }
        public static ImageType CreateImageType(Document doc, string imageFileName)
        {
            // The image is linked to its file rather than embedded, and stored with an absolute
            // path; the link is what lets Reload refresh it later.
            return ImageType.Create(doc, new ImageTypeOptions(imageFileName, false, ImageTypeSource.Link));
        }
    }

    public class RebarImageSetterByIdentity
    {
        private readonly Document _doc;
        private Dictionary<string, ImageType> _rebarIdentityToImageTypeMap;

        public RebarImageSetterByIdentity(Document doc)
        {
            _doc = doc;
        }
        public void Set(Element element, string imageFileName, RebarImageIdentity identity)
        {
            try
            {
                if (element != null && File.Exists(imageFileName))
                {
                    CreateCache();
                    // A key with no entry leaves imageType null, so a new linked type is created.
                    _rebarIdentityToImageTypeMap.TryGetValue(identity.Guid, out ImageType imageType);
                    if (imageType == null)
                    {
                        imageType = RebarImageSetter.CreateImageType(element.Document, imageFileName);
                        if (imageType != null)
                            _rebarIdentityToImageTypeMap[identity.Guid] = imageType;
                    }
                    else
                    {
                        imageType.Reload();
                    }
                    if (imageType != null)
                        element.SetParameterValue(BuiltInParameter.REBAR_ELEM_IMAGE, imageType.Id);
                }
            }
            catch { }
        }

        private void CreateCache()
        {
            // The map is built on first use only from the image types present at that moment, and
            // types created by Set are added to it. Types without an identifier are skipped, and among duplicates the first one
            // found wins.
            if (_rebarIdentityToImageTypeMap == null)
            {
                _rebarIdentityToImageTypeMap = new Dictionary<string, ImageType>();
                var imageTypes = _doc.GetElementsByClass<ImageType>();
                foreach (var item in imageTypes)
                {
                    var rebarIdentity = RebarImageIdentity.GetIdentity(item);
                    if (!string.IsNullOrWhiteSpace(rebarIdentity) && !_rebarIdentityToImageTypeMap.ContainsKey(rebarIdentity))
                    {
                        _rebarIdentityToImageTypeMap.Add(rebarIdentity, item as ImageType);
                    }
                }
            }
        }
    }
}
