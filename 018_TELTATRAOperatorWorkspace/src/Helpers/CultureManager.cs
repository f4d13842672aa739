using System.Collections.ObjectModel;
using System.Linq;

namespace TELTATRA.OperatorWorkspace.Helpers
{
    public static class CultureManager
    {
        public static ObservableCollection<Culture> Cultures { get; } = new ObservableCollection<Culture>(
            new[] { "en-US", "ar", "be-BY", "de", "es", "fr", "he-IL", "it-IT", "pt", "zh-Hans" }.Select(c => new Culture { CultureCode = c }));
    }
}
