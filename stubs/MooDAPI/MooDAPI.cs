// Stand-in for the MooD API, which can't be had here: it lists the repository names
// given in the environment variable MOOD_REPOSITORIES, separated by ';', and none where it is unset.
using System;
using System.Collections.Generic;

namespace Telrivio.MooDAPI
{
    public enum MDAPI_AdapterType
    {
        MDAPI_ADAPT_AP
    }

    public class MooDEngine
    {
        public Adapter CreateAdapter(MDAPI_AdapterType adapterType)
        {
            return new Adapter();
        }
    }

    public class Adapter
    {
        public List<Repository> Repositories
        {
            get
            {
                var names = Environment.GetEnvironmentVariable("MOOD_REPOSITORIES") ?? string.Empty;
                var repositories = new List<Repository>();
                foreach (var name in names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    repositories.Add(new Repository(name));
                }
                return repositories;
            }
        }
    }

    public class Repository
    {
        private string name;

        public Repository(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
