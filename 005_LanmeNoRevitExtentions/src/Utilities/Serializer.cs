/*
 * Builds an XmlSerializer for an object and hands the actual writing, to a file or a string, to
 * the shared SerializationUtils serializer. If building the serializer throws an
 * ExternalException, the error is recorded in GlobalErrorHandler, a localized error message is
 * shown to the user, and nothing is written.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Exceptions;
using SerializationSerializer = LanmeNo.Utilities.SerializationUtils.Serializer;

namespace LanmeNo.Revit.Extentions.Utilities;

/// <summary>
/// Класс для сериализации
/// </summary>
public class Serializer
 {
 
     /// <summary>
     /// Сериализация в XML
     /// </summary>
     /// <param name="oSerializationObject">Обьект для сериализации</param>
     /// <param name="sFileName">Путь к файлу, в который необходимо выгрузить данные</param>
     public static void SerializeXml(object oSerializationObject, string sFileName)
     {
         XmlSerializer serializer = null;
        try
        {
            // The serializer is built for the object's runtime type. Only ExternalException is
            // caught here; other exceptions, including those from a null object, reach the caller.
            serializer = new XmlSerializer(oSerializationObject.GetType());
        }
        catch (ExternalException e)
        {
            GlobalErrorHandler.SetLastSerializationError();
            MessageBoxUtilities.ShowTextError(Localization.GetString("message055"));
            return;
        }

        // Writing the file, and any error it raises, is left to the shared serializer.
        SerializationSerializer.SerializeXMLToFile(oSerializationObject, sFileName, serializer);

     }
 
     /// <summary>
     /// Сериализация объекта в строку
     /// </summary>
     public static string SerializeXml(object oSerializationObject)
     {
         XmlSerializer serializer = null;
        try
        {
            serializer = new XmlSerializer(oSerializationObject.GetType());
        }
        catch (ExternalException e)
        {
            GlobalErrorHandler.SetLastSerializationError();
            MessageBoxUtilities.ShowTextError(Localization.GetString("message055"));
            // On this failure an empty string is returned, after the user has already seen the
            // error.
            return string.Empty;
        }

        return SerializationSerializer.SerializeXmlToString(oSerializationObject, serializer);

     }
     
     /// <summary>
     /// Сериализация объекта в строку
     /// </summary>
     public static string SerializeXml<T>(object oSerializationObject)
     {
         XmlSerializer serializer = null;
        try
        {
            // Built for T rather than the runtime type, so the caller picks the root type the XML
            // is written as.
            serializer = new XmlSerializer(typeof(T));
        }
        catch (ExternalException e)
        {
            GlobalErrorHandler.SetLastSerializationError();
            MessageBoxUtilities.ShowTextError(Localization.GetString("message055"));
            return string.Empty;
        }

        return SerializationSerializer.SerializeXmlToString(oSerializationObject, serializer);

     }
 }
