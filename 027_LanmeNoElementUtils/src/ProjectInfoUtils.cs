
/*
 * Reads a document's project-information name or number, falling back to the title, and returns an
 * empty string rather than null when nothing is found.
 */
namespace LanmeNo.ElementUtils;

public class ProjectInfoUtils {
    /// <summary>
    /// Try to get ProjectInfomation, which available for RFA and Project
    /// </summary>
    public static string GetProjectInformationName(Document document) {
        // A null document or an unavailable ProjectInformation throws here, and the catch turns
        // that into an empty result.
        try {
            if (document.ProjectInformation != null) return document.ProjectInformation.Name;
        }
        catch (Exception ex) {
        }

        return "";
    }

    public static string GetProjectNumber(Document document) {
        if (document?.ProjectInformation != null) return document.ProjectInformation.Number;

        return "";
    }

    public static string GetProjectNameOrTitle(Document document) {
        var docName = GetProjectInformationName(document);
        // Falls back to the title without its ".rvt" text, e.g. "Tower.rvt" becomes "Tower".
        if (string.IsNullOrWhiteSpace(docName) && document != null) docName = document.Title.Replace(".rvt", "");
        // Turns a null or whitespace-only result into an empty string, so this method never
        // returns null.
        if (string.IsNullOrWhiteSpace(docName)) docName = "";
        return docName;
    }
}
