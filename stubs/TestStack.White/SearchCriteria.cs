// Stands in for TestStack.White.UIItems.Finders.SearchCriteria: a lookup by automation id (plain: nothing is searched here).
namespace TestStack.White.UIItems.Finders
{
    public class SearchCriteria
    {
        public static SearchCriteria ByAutomationId(string id) => new SearchCriteria();
    }
}
