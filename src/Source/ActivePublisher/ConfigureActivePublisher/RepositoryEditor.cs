/*
 * Lists the repository names reported by the MooDEngine adapter, sorted, for the repository
 * drop-down. GetRepositoryNames is an iterator, so the stored results query the engine only when
 * enumerated, and again on each GetStandardValues call.
 */
using System.Collections.Generic;
using Telrivio.MooDAPI;

namespace Telrivio.ActivePublisher
{
    public class RepositoryEditor : StringCollectionEditor
    {
        private IEnumerable<string> results;

        public RepositoryEditor()
        {
            results = GetRepositoryNames();
        }

        private IEnumerable<string> GetRepositoryNames()
        {
            var engine = new MooDEngine();
            var adapter = engine.CreateAdapter(MDAPI_AdapterType.MDAPI_ADAPT_AP);
            var result = new List<string>();
            foreach (Repository repo in adapter.Repositories)
            {
                result.Add(repo.Name);
            }
            result.Sort();
            foreach (var repoName in result)
                yield return repoName;
        }

        protected override IEnumerable<string> GetStrings()
        {
            return results;
        }
    }
}
