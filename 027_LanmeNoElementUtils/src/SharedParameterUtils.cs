using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LanmeNo.ElementUtils
{
    public class SharedParameterUtils
    {
        public static ForgeTypeId GetInvalidParameterGroup()
        {
            return new ForgeTypeId();
        }

        public static void CreateNewSharedParametersFile(string sharedParametersFile)
        {
            if (!System.IO.File.Exists(sharedParametersFile))
            {
                System.IO.File.WriteAllText(sharedParametersFile, string.Empty, Encoding.Unicode);
            }
        }

        /// <summary>
        /// 從當前專案中獲取指定名稱的共享參數
        /// </summary>
        /// <param name="document">當前專案的 Document 對象</param>
        /// <param name="parameterName">目標參數的名稱</param>
        /// <returns>找到的 <see cref="Parameter"/> 對象，若不存在則返回 null</returns>
        public static Parameter GetSharedParameterFromProject(Document document, string parameterName)
        {
            try
            {
                // 獲取專案中的綁定映射 (Binding Map)，用於查詢參數
                BindingMap bindingMap = document.ParameterBindings;

                // 遍歷專案中的所有參數綁定
                DefinitionBindingMapIterator iterator = bindingMap.ForwardIterator();
                while (iterator.MoveNext())
                {
                    // 確認 Definition 物件不為 null，再來比對名稱
                    if (iterator.Key != null && iterator.Key.Name == parameterName)
                    {
                        CategorySet categorySet = null;

                        // 取得實例綁定的分類集合
                        InstanceBinding instanceBinding = iterator.Current as InstanceBinding;
                        TypeBinding typeBinding = null;
                        if (instanceBinding != null)
                        {
                            categorySet = instanceBinding.Categories;
                        }
                        // 取得類型綁定的分類集合
                        else
                        {
                            typeBinding = iterator.Current as TypeBinding;
                            if (typeBinding != null)
                            {
                                categorySet = typeBinding.Categories;
                            }
                        }

                        // 如果找到相應的類別集合，則遍歷其中的類別
                        if (categorySet != null)
                        {
                            foreach (Category category in categorySet)
                            {
                                // 檢查類別是否允許參數綁定
                                if (category.AllowsBoundParameters)
                                {
                                    try
                                    {
                                        // 創建 FilteredElementCollector 來收集對應類別的元素
                                        FilteredElementCollector collector = new FilteredElementCollector(document);
                                        List<Element> elements = null;

                                        // 未找到 TypeParameter 的機制：需要比對 Category 底下找到一個元素後繼續比對參數
                                        if (typeBinding == null)
                                        {
                                            elements = collector.WhereElementIsNotElementType()
                                                                .OfCategoryId(category.Id)
                                                                .ToList();
                                        }
                                        // 找到 TypeParameter 的機制：需要比對 Category 底下找到一個元素後繼續比對參數
                                        else
                                        {
                                            elements = collector.WhereElementIsElementType()
                                                                .OfCategoryId(category.Id)
                                                                .ToList();
                                        }

                                        // 只要該類別下有元素，則嘗試取出其中一個判斷是否有對應的共享參數
                                        if (elements != null && elements.Count > 0)
                                        {
                                            foreach (Element e in elements)
                                            {
                                                // 根據參數名稱獲取該元素上的參數
                                                Parameter parameter = ParameterUtilsAc.GetParameter(e, parameterName);

                                                // 如果參數不為 null 且屬於共享參數，則返回該參數
                                                if (parameter != null && parameter.IsShared)
                                                {
                                                    return parameter;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // 忽略無法訪問的類別或其他異常情況
                                    }
                                }
                            }
                        }

                        // 因為找到相同參數名稱的 Definition，提前返回空值即可
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                // 該專案沒有參數連結，或其他未捕獲的異常
            }
            return null;
        }

        /// <summary>
        /// 收集並返回目前專案文件(Document)中所有既有的共享參數綁定資訊
        /// </summary>
        /// <param name="document">目前開啟的專案文件 <see cref="Document"/></param>
        /// <returns>
        /// <see cref="List{T}"/>，其中 T 為 <see cref="LanmeNo.ElementUtils.StorageClasses.ParameterBindingInformation"/>，
        /// 即已綁定的參數資訊列表
        /// </returns>
        public static List<StorageClasses.ParameterBindingInformation> CollectExistingSharedParameterBindigs(Document document)
        {
            List<StorageClasses.ParameterBindingInformation> returnValue = new List<StorageClasses.ParameterBindingInformation>();
            try
            {
                BindingMap bindingMap = document.ParameterBindings;

                DefinitionBindingMapIterator iterator = bindingMap.ForwardIterator();
                while (iterator.MoveNext())
                {
                    returnValue.Add(new StorageClasses.ParameterBindingInformation((Binding)iterator.Current, iterator.Key));
                }
            }
            catch (Exception)
            {
                //project has no parameter bindings
            }
            return returnValue;
        }

        /// <summary>
        /// 嘗試開啟共享參數檔案(Shared Parameters File)，
        /// 無論檔案存在與否或是格式是否正確，若存在且格式正確就回傳檔案資訊；否則回傳null
        /// </summary>
        /// <param name="file">檔案路徑</param>
        /// <param name="document">目前開啟的專案文件 <see cref="Document"/></param>
        /// <returns>
        /// 若成功開啟則回傳 <see cref="DefinitionFile"/>，
        /// 否則為 null
        /// </returns>
        public static DefinitionFile GetSharedParameterDefinition(string file, Document document)
        {
            DefinitionFile returnValue = null;
            string currentFile = null;
            try
            {
                currentFile = document.Application.SharedParametersFilename;
                document.Application.SharedParametersFilename = file;
                returnValue = document.Application.OpenSharedParameterFile();
            }
            catch
            {
                returnValue = null;
            }
            finally
            {
                if (currentFile != null)
                {
                    document.Application.SharedParametersFilename = currentFile;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 取得共享參數檔案(Shared Parameters File)中各個參數群組的名稱列表
        /// </summary>
        /// <param name="file">檔案路徑</param>
        /// <param name="document">目前開啟的專案文件 <see cref="Document"/></param>
        /// <returns>
        /// <see cref="List{T}"/>，其中 T 為 <see cref="DefinitionGroup"/>
        /// 代表該檔案內的群組清單
        /// </returns>
        public static List<DefinitionGroup> GetSharedParametersFileGroups(string file, Document document)
        {
            DefinitionFile sourceFile = GetSharedParameterDefinition(file, document);
            if (sourceFile != null)
            {
                return GetSharedParametersFileGroups(sourceFile);
            }
            return null;
        }

        /// <summary>
        /// 從已載入的 <see cref="DefinitionFile"/> 中取得所有群組 (Group) 的資訊
        /// </summary>
        /// <param name="informationFile">
        /// 已經透過 <c>document.Application.OpenSharedParameterFile()</c> 或其他方式載入的
        /// 共享參數檔案物件
        /// </param>
        /// <returns>
        /// <see cref="List{T}"/>，其中 T 為 <see cref="DefinitionGroup"/>
        /// 代表目前共享參數檔案中所定義的所有群組
        /// </returns>
        public static List<DefinitionGroup> GetSharedParametersFileGroups(DefinitionFile informationFile)
        {
            List<DefinitionGroup> groups = new List<DefinitionGroup>();
            try
            {
                if (informationFile != null)
                {
                    foreach (DefinitionGroup dg in informationFile.Groups)
                    {
                        if (dg != null && !string.IsNullOrWhiteSpace(dg.Name))
                        {
                            groups.Add(dg);
                        }
                    }
                }
            }
            catch
            {
            }
            return groups;
        }

        /// <summary>
        /// 從共享參數檔案(Shared Parameters File)中獲取所有群組(Group)名稱
        /// </summary>
        /// <param name="file">共享參數檔案的完整路徑</param>
        /// <param name="document">目前開啟的專案文件 <see cref="Document"/></param>
        /// <returns>
        /// <see cref="List{T}"/>， 其中 T 為 <see cref="string"/>，
        /// 其元素為該檔案內所有群組的名稱
        /// </returns>
        public static List<string> GetGroupsFromSharedParameterFile(string file, Document document)
        {
            List<string> groups = new List<string>();
            try
            {
                List<DefinitionGroup> sourceGroups = GetSharedParametersFileGroups(file, document);
                if (sourceGroups != null && sourceGroups.Count > 0)
                {
                    sourceGroups.ForEach(delegate (DefinitionGroup dg)
                    {
                        if (dg != null && !string.IsNullOrWhiteSpace(dg.Name) && !groups.Contains(dg.Name))
                        {
                            groups.Add(dg.Name);
                        }
                    });
                }
            }
            catch
            {
            }
            return groups;
        }

        /// <summary>
        /// 依據給定的群組 (Group) 及參數 (Parameter) 清單，組合為共享參數檔案的內容字串
        /// </summary>
        /// <param name="groups">
        /// <see cref="Dictionary{TKey, TValue}"/>，其中 key 為群組的識別碼(ID)，
        /// value 為該群組的名稱
        /// </param>
        /// <param name="parameters">
        /// <see cref="List{T}"/>，其中 T 為 <see cref="LanmeNo.ElementUtils.StorageClasses.SharedParameterEntry"/>，
        /// 代表各個共享參數的相關資訊(包含 GUID、名稱、類型、可見度等)
        /// </param>
        /// <returns>
        /// <see cref="string"/>，回傳要寫入共享參數檔案(*.txt)的完整內容字串
        /// </returns>
        public static string CreateSharedParametersFileContent(Dictionary<int, string> groups, List<StorageClasses.SharedParameterEntry> parameters)
        {
            string content = string.Empty;

            if (groups != null && groups.Count > 0 && parameters != null && parameters.Count > 0)
            {
                // 添加檔頭
                content = "# This is a Revit shared parameter file." + Environment.NewLine +
                          "# Do not edit manually." + Environment.NewLine +
                          "*META" + delimiter +
                          "VERSION" + delimiter +
                          "MINVERSION" + Environment.NewLine +
                          "META" + delimiter +
                          "2" + delimiter +
                          "1" + Environment.NewLine +
                          "*GROUP" + delimiter +
                          "ID" + delimiter +
                          "NAME" + Environment.NewLine;

                // 添加群組資訊
                foreach (var group in groups)
                {
                    content += string.Format("GROUP" + delimiter +
                                             "{0}" + delimiter +
                                             "{1}" + Environment.NewLine,
                                             group.Key.ToString(),
                                             group.Value);
                }

                // 添加參數資訊
                content += "*PARAM" + delimiter +
                           "GUID" + delimiter +
                           "NAME" + delimiter +
                           "DATATYPE" + delimiter +
                           "DATACATEGORY" + delimiter +
                           "GROUP" + delimiter +
                           "VISIBLE" + Environment.NewLine;

                for (int i = 0; i < parameters.Count; i++)
                {
                    content += string.Format("PARAM" + delimiter +
                                             "{0}" + delimiter +
                                             "{1}" + delimiter +
                                             "{2}" + delimiter +
                                             "{3}" + delimiter +
                                             "{4}" + delimiter +
                                             "{5}{6}",
                                             parameters[i].Guid,
                                             parameters[i].Name,
                                             parameters[i].FormatOptionsName,
                                             parameters[i].DATACATEGORY.ToString(),
                                             parameters[i].GroupId.ToString(),
                                             parameters[i].Visible.ToString(),
                                             i != parameters.Count - 1 ? Environment.NewLine : "");
                }
            }

            return content;
        }

        /// <summary>
        /// 從共享參數檔案(Shared Parameters File)中替換共用參數的GUID
        /// </summary>
        /// <param name="guid">欲替換進去的GUID</param>
        /// <param name="sharedParametersFile">共享參數檔案的完整路徑</param>
        /// <param name="parameterName">指定需要替換的參數名稱</param>
        /// <returns>
        /// true   : 有替換到參數GUID 
        /// false  : 沒有替換到參數GUID
        /// </returns>
        public static bool ChangeGuidForParameter(Guid guid, string sharedParametersFile, string parameterName)
        {
            bool returnValue = false;
            string streamContent = string.Empty;

            using (System.IO.StreamReader stream = new System.IO.StreamReader(sharedParametersFile))
            {
                string rowContent;
                while ((rowContent = stream.ReadLine()) != null)
                {
                    if (rowContent.StartsWith("PARAM" + delimiter))
                    {
                        string[] rowValues = rowContent.Split('\t');
                        if (rowValues != null && rowValues.Length == 7 && rowValues[2] == parameterName)
                        {
                            rowValues[1] = guid.ToString();
                            returnValue = true;
                            rowContent = string.Format("{0}" + delimiter + "{1}" + delimiter + "{2}" + delimiter + "{3}" + delimiter + "{4}" + delimiter + "{5}" + delimiter + "{6}",
                                                        rowValues[0], rowValues[1], rowValues[2], rowValues[3], rowValues[4], rowValues[5], rowValues[6]);
                        }
                    }
                    streamContent += rowContent + Environment.NewLine;
                }
            }
            if (returnValue)
            {
                //writting strings to file
                using (System.IO.StreamWriter writeStream = new System.IO.StreamWriter(sharedParametersFile, false))
                {
                    writeStream.Write(streamContent);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// 將專案文件映射中移除相關參數
        /// </summary>
        /// <param name="document">當前開啟的文件 <see cref="Document"/></param>
        /// <param name="parameterName">
        /// <see cref="string"/>，指定要刪除之參數名稱
        /// </param>
        /// <param name="categoriesToRemoveFrom">
        /// <see cref="List{T}"/>，其中 T 為 <see cref="Category"/>，
        /// 若不指定類別，將嘗試刪除該參數本身
        /// </param>
        public static void RemoveParameter(Document document, string parameterName, List<Category> categoriesToRemoveFrom = null)
        {
            if (document != null)
            {
                // remove from document
                try
                {
                    if (document.IsFamilyDocument)
                    {
                        FamilyParameter parameter = ParameterUtilsAc.GetParameter(document.FamilyManager, parameterName, true);
                        if (parameter != null)
                        {
                            // Remove the parameter.
                            document.FamilyManager.RemoveParameter(parameter);
                        }
                    }
                    else
                    {
                        BindingMap bindingMap = document.ParameterBindings;
                        if (categoriesToRemoveFrom != null && categoriesToRemoveFrom.Count > 0)
                        {
                            RemoveSharedParameterCategories(bindingMap, categoriesToRemoveFrom, parameterName);
                        }
                        else
                        {
                            CategorySet categorySet = null;
                            Definition definition = GetParametersDefinition(bindingMap, parameterName, out categorySet);
                            if (definition != null)
                            {
                                bindingMap.Remove(definition);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 從一個 Revit 專案中的共享參數綁定裡，移除指定類別(Category)下的參數定義關聯
        /// </summary>
        /// <param name="bm">專案中的參數綁定映射 <see cref="BindingMap"/></param>
        /// <param name="categoriesToRemoveFrom">
        /// 一個 <see cref="List{T}"/>，其中 T 為 <see cref="Category"/>
        /// 指定要自哪些類別中移除該共用參數；若某些類別不存在此參數不做任何更改
        /// </param>
        /// <param name="parameterName">
        /// 要移除之共享參數名稱(<see cref="string"/>)
        /// </param>
        /// <remarks>
        /// 若個別 <see cref="InstanceBinding"/> 或 <see cref="TypeBinding"/> 綁定的
        /// 類別集合在移除後變成空白，會一併從綁定映射中移除該參數定義
        /// </remarks>
        private static void RemoveSharedParameterCategories(BindingMap bm, List<Category> categoriesToRemoveFrom, string parameterName)
        {
            try
            {
                DefinitionBindingMapIterator iterator = bm.ForwardIterator();
                while (iterator.MoveNext())
                {
                    if (iterator.Key != null)
                    {
                        if (iterator.Key.Name == parameterName)
                        {
                            InstanceBinding instanceBinding = iterator.Current as InstanceBinding;
                            TypeBinding typeBinding = iterator.Current as TypeBinding;
                            if (instanceBinding != null)
                            {
                                if (instanceBinding.Categories.Size > 0)
                                {
                                    try
                                    {
                                        foreach (Category c in categoriesToRemoveFrom)
                                        {
                                            if (instanceBinding.Categories.Contains(c))
                                            {
                                                instanceBinding.Categories.Erase(c);
                                            }
                                        }
                                        if (instanceBinding.Categories.Size == 0)
                                        {
                                            bm.Remove(iterator.Key);
                                        }
                                        else
                                        {
                                            bm.ReInsert(iterator.Key, instanceBinding);
                                        }
                                       
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (typeBinding != null)
                            {
                                if (typeBinding.Categories.Size > 0)
                                {
                                    try
                                    {
                                        foreach (Category c in categoriesToRemoveFrom)
                                        {
                                            if (typeBinding.Categories.Contains(c))
                                            {
                                                typeBinding.Categories.Erase(c);
                                            }
                                        }

                                        if (typeBinding.Categories.Size == 0)
                                        {
                                            bm.Remove(iterator.Key);
                                        }
                                        else
                                        {
                                            bm.ReInsert(iterator.Key, typeBinding);
                                        }

                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //project has no parameter bindings
            }
        }

        /// <summary>
        /// 透過名稱(<paramref name="name"/>)來檢索一個Definition <see cref="Definition"/> 物件
        /// </summary>
        /// <param name="bm"><see cref="BindingMap"/> 物件</param>
        /// <param name="name">參數名稱</param>
        /// <param name="categories">already built up CategorySet for returning</param>
        /// <returns>一個 <see cref="Definition"/> 物件</returns>
        public static Definition GetParametersDefinition(BindingMap bm, string name, out CategorySet categories)
        {
            categories = null;
            try
            {
                DefinitionBindingMapIterator iterator = bm.ForwardIterator();
                while (iterator.MoveNext())
                {
                    if (iterator.Key != null && iterator.Key.Name == name)
                    {
                        InstanceBinding instanceBinding = iterator.Current as InstanceBinding;
                        if (instanceBinding != null)
                        {
                            categories = instanceBinding.Categories;
                        }
                        return iterator.Key;
                    }
                }
            }
            catch (Exception)
            {
                //project has no parameter bindings
            }
            return null;
        }

        public static List<Definition> GetParametersDefinitions(Document document)
        {
            BindingMap bm = document.ParameterBindings;

            try
            {
                List<Definition> result = new List<Definition>();
                DefinitionBindingMapIterator iterator = bm.ForwardIterator();
                while (iterator.MoveNext())
                {
                    result.Add(iterator.Key);
                }
                return result;
            }
            catch (Exception)
            {
                //project has no parameter bindings
            }
            return null;
        }

        /// <summary>
        /// 透過名稱(<paramref name="parameterName"/>)來檢索 <see cref="Binding"/> 及 <see cref="Definition"/> 物件
        /// </summary>
        /// <param name="document"><see cref="Document"/></param>
        /// <param name="parameterName">參數名稱</param>
        /// <param name="binding"><see cref="Binding"/> 物件 (out)</param>
        /// <param name="definition"><see cref="Definition"/> 物件 (out)</param>
        public static void GetDefinitionBindingData(Document document, string parameterName, out Binding binding, out Definition definition)
        {
            binding = null;
            definition = null;
            DefinitionBindingMapIterator iterator = document.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                Binding currentBinding = (Binding)iterator.Current;
                Definition currentDefinition = iterator.Key;
                if (currentDefinition.Name == parameterName)
                {
                    binding = currentBinding;
                    definition = currentDefinition;
                    return;
                }
            }
        }

        /// <summary>
        /// 依據Definition群組(Group)、參數(Parameter)名稱及可選定的參數資料類型，
        /// 於專案文件映射中搜尋指定參數名稱，未檢索到將回傳null。
        /// </summary>
        /// <param name="informationFile">包含一個或多個群組群組定義 <see cref="DefinitionGroup"/> 的文件 </param>
        /// <param name="parameterName">指定要搜尋的參數名稱</param>
        /// <param name="parameterType"><see cref="ForgeTypeId"/> 用於限定要找的參數類型</param>
        /// <returns>
        ///   找到的 <see cref="Definition"/> 物件，若未找到則為 null
        /// </returns>
        public static Definition LookUpForDefinitionInInformationFile(DefinitionFile informationFile, string parameterName, ForgeTypeId parameterType = null)
        {
            if (parameterType == null)
            {
                parameterType = new ForgeTypeId();
            }

            Definition definition = null;
            try
            {
                if (informationFile != null && informationFile.Groups != null && informationFile.Groups.Count() > 0)
                {
                    foreach (DefinitionGroup definitionGroup in informationFile.Groups)
                    {
                        if (definitionGroup != null && definitionGroup.Definitions != null && definitionGroup.Definitions.Size > 0)
                        {
                            foreach (Definition d in definitionGroup.Definitions)
                            {
                                if (d != null)
                                {
                                    if (d.Name == parameterName)
                                    {
                                        if (parameterType == null || parameterType.Empty() || d.GetDataType() == parameterType)
                                        {
                                            definition = d;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (definition != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return definition;
        }

        /// <summary>
        /// 依據啟動的Application建立或取得已存在的共享參數群組定義(DefinitionGroup)物件
        /// 若已存在同名群組定義則返回該群組定義，若不存在則會新建一個
        /// 最後皆保存在 <c>informationFile</c> 中。
        /// </summary>
        /// <param name="informationFile">
        /// 一個 <see cref="DefinitionFile"/> 物件
        /// 代表已開啟或即將寫入新群組定義的檔案。
        /// </param>
        /// <param name="groupName">
        /// 要查找或建立的群組名稱。
        /// </param>
        /// <returns>
        /// 一個 <see cref="DefinitionGroup"/> 物件，
        /// 若該群組名稱原先已存在，則回傳現有的群組定義；
        /// 若不存在，則會立即新建後回傳之。
        /// </returns>
        public static DefinitionGroup GetOrCreateGroupDefinition(DefinitionFile informationFile, string groupName)
        {
            DefinitionGroup definitionGroup = informationFile.Groups[groupName];
            if (definitionGroup == null)
            {
                informationFile.Groups.Create(groupName);
                definitionGroup = informationFile.Groups[groupName];
            }
            return definitionGroup;
        }

        private const string delimiter = "\t";
    }
}
