/*
 * Works out which survey to offer the user and remembers how they dismissed it. The constructor
 * gathers activation keys and asks a remote service which keys belong to an unexpired subscription
 * and its product. It then takes the first product whose survey URL is set and not blocked by the
 * user's saved state. That state is a JSON file under application data, keyed by a Base64 form of
 * the survey URL; CanOpenSurveyView reads it and UpdateDismissInfo rewrites it.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.HelperClasses;
using LanmeNo.Survey.Model;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Survey.BusinessLogic;

public class SurveyData
{
    /// <summary>
    /// Keys are license file names with ".lic" removed, refilled on each GetActiveProducts call.
    /// </summary>
    private List<string> _activationKeys;

    private string _surveyDataPath;

    private string _surveyId;

    /// <summary>
    /// Null until LoadUserSurveyData runs, which only happens once a product with a non-blank
    /// survey URL is found.
    /// </summary>
    private UserSurveyData _userSurveyData;
    public string SurveyUrl { get; private set; } = string.Empty;
    
    public string ToolGuid { get; private set; } 
    
    public string IconUrl { get; private set; } 
    
    public string SurveyName { get; private set; }
    
    public string SurveyDuration { get; private set; }
    
    public string SurveyText { get; private set; }

    public SurveyData()
    {
        // Network and file I/O run synchronously here, so construction blocks until every lookup
        // finishes or fails.
        GetSurveyInfo();
    }

    private void GetUserSurveyDataPath()
    {
        _surveyDataPath = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationData(), "SurveyData", "UserSurveyData.json");
    }

    private void LoadUserSurveyData()
    {
        // A missing file means nothing has been dismissed yet, so an empty record set is used.
        if (!File.Exists(_surveyDataPath))
        {
            _userSurveyData = new UserSurveyData();
            return;
        }
        string fileContents = File.ReadAllText(_surveyDataPath);
        _userSurveyData = JsonDeserializer<UserSurveyData>.DeserializeJson(fileContents) ?? new UserSurveyData();
    }

    private void SaveUserSurveyData(UserSurveyData data)
    {
        string json = JsonDeserializer<UserSurveyData>.Serialize(data);
        
        string? directoryFromFile = Path.GetDirectoryName(_surveyDataPath);
        if (!Directory.Exists(directoryFromFile))
        {
            Directory.CreateDirectory(directoryFromFile);
        }
        File.WriteAllText(_surveyDataPath, json);
    }
    
    private string GetSurveyId()
    {
        // Example: URL "ab" gives bytes 61 62 and id "YWI=". Any change to the URL gives a new id,
        // so earlier dismissals stop matching.
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(SurveyUrl));
    }
    
    private void GetActivationKeys()
    {
        string directoryPath = string.Empty;
        List<string> licenseFiles = new();
        
        // When the folder is absent, the key list stays empty and no product lookups follow.
        if (Directory.Exists(directoryPath))
        {
            licenseFiles = Directory.GetFiles(directoryPath, "*.lic")
                .Select(Path.GetFileName)
                .ToList();
        }
        List<string> tokens = new List<string>();
        foreach (var fn in licenseFiles)
        {
            string code = fn.Replace(".lic", "");
            tokens.Add(code);
        }

        _activationKeys = tokens;
    }

    private Product? GetActiveProduct(string activationKey)
    {
        Product product = null;
        if (activationKey != null)
        {
            // Any failure in either request or in parsing is swallowed, and the key yields no
            // product.
            try
            {
                Subscription? subscription = JsonDeserializer<List<Subscription>>
                    .DeserializeJsonFromUrl(
                        $"https://api.vendorhub.example/public/vendors/NORTHWIND/subscriptions?codes[]=" +
                        activationKey).FirstOrDefault();
                // Compare returns -1 only when now is before EndDate, so a subscription ending at
                // this instant counts as expired.
                if (subscription != null && DateTime.Compare(DateTime.Now, subscription.EndDate) == -1)
                {
                    // Set for every live subscription, so after several keys it holds the last
                    // guid found, not necessarily the chosen product's.
                    ToolGuid = subscription.Guid;
                    Root root = JsonDeserializer<Root>.DeserializeJsonFromUrl("https://api.vendorhub.example/public/vendors/northwind/products/");
                    product = root.Products.Find(x => x.Guid == ToolGuid);
                }
            }
            catch
            {
            
            }
        }

        return product;
    }

    private List<Product> GetActiveProducts()
    {
        GetActivationKeys();
        List<Product> products = new List<Product>();
        if(_activationKeys.IsNotEmpty())
        {
            foreach (var activationKey in _activationKeys)
            {
                Product product = GetActiveProduct(activationKey);
                if (product != null)
                {
                    products.Add(product);
                }
            }
        }

        return products;
    }
    
    private void GetSurveyInfo()
    {
        List<Product> products = GetActiveProducts();
        if (products.IsNotEmpty())
        {
            for (int i = 0; i < products.Count; i++)
            {
                // Overwritten for each product; if none qualifies, the value left behind still
                // makes a later CanOpenSurveyView return false.
                SurveyUrl = products[i].SurveyUrl ?? string.Empty;
                if (string.IsNullOrWhiteSpace(SurveyUrl))
                {
                    continue;
                }
        
                _surveyId = GetSurveyId();
                GetUserSurveyDataPath();
                LoadUserSurveyData();
                if (CanOpenSurveyView())
                {
                    // Fallbacks keep the view filled when the product omits fields; duration "1"
                    // is shown as one minute.
                    IconUrl = products[i].IconUrl ?? ("pack://application:,,,/LanmeNo.Survey;component\\Resources\\BeSmartCoreLogo.png");
                    SurveyName = products[i].SurveyName ?? products[i].Name ?? string.Empty;
                    SurveyDuration = products[i].SurveyDuration ?? "1";
                    SurveyText = products[i].SurveyText ?? string.Empty;
                    break;
                }
            }
        }
    }

    public bool CanOpenSurveyView()
    {
        // Also protects against a null _userSurveyData, since a blank URL means the data was never
        // loaded.
        if (string.IsNullOrWhiteSpace(SurveyUrl)) return false;
        
        if (!_userSurveyData.SurveyInfos.Exists(x => x.SurveyId == _surveyId))
        {
            return true;
        }
        
        var thisSurveyInfo = _userSurveyData.SurveyInfos.FirstOrDefault(s => s.SurveyId == _surveyId);
        // Strictly later: at exactly NextReminderTime, Compare returns 0 and the survey stays
        // hidden.
        bool hasReminderTimePassed = !thisSurveyInfo.NextReminderTime.HasValue || DateTime.Compare(DateTime.Now, thisSurveyInfo.NextReminderTime.Value) == 1;
        return !thisSurveyInfo.Completed && !thisSurveyInfo.DontShowAgain && hasReminderTimePassed;
    }

    public void UpdateDismissInfo(DateTime? nextReminderTime, bool dontShowAgain, bool completed)
    {
        // Creates the entry on first dismissal, otherwise updates it; all three values are
        // overwritten, not merged, and the whole file is rewritten.
        var thisSurveyInfo = _userSurveyData.SurveyInfos.FirstOrDefault(s => s.SurveyId  == _surveyId);
        if (thisSurveyInfo == null)
        {
            thisSurveyInfo = new SurveyInfo() { SurveyId = _surveyId };
            _userSurveyData.SurveyInfos.Add(thisSurveyInfo);
        }

        thisSurveyInfo.NextReminderTime = nextReminderTime;
        thisSurveyInfo.Completed = completed;
        thisSurveyInfo.DontShowAgain = dontShowAgain;
        SaveUserSurveyData(_userSurveyData);
    }
}
