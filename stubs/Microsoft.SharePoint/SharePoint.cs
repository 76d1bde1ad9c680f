// Stand-in for the SharePoint server object model (Microsoft.SharePoint and
// Microsoft.SharePoint.Publishing), which comes with a SharePoint server and no registry serves.
// It works on a folder of this machine that stands in for the server: a site URL such as file:///
// with a web path names the web's folder, a list is a folder in it (Lists/<title> or <title>), an
// item is a file in the list, and the web's welcome page is the web-relative URL kept in the web's
// WelcomePage.txt. Only the members that ppscd calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// A site collection on the server that a URL names
    /// </summary>
    public class SPSite : IDisposable
    {
        private readonly Uri url;

        public SPSite(string url)
        {
            this.url = new Uri(url);
        }

        /// <summary>
        /// Opens the web at a server-relative path
        /// </summary>
        public SPWeb OpenWeb(string webPath)
        {
            return new SPWeb(new Uri(this.url, webPath.TrimEnd('/') + "/"));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A web: the folder of its URL
    /// </summary>
    public class SPWeb : IDisposable
    {
        internal const string WelcomePageSetting = "WelcomePage.txt";

        internal SPWeb(Uri url)
        {
            this.Url = url;
        }

        internal Uri Url { get; private set; }

        internal string FolderPath { get { return this.Url.LocalPath; } }

        public SPFolder RootFolder { get { return new SPFolder(this); } }

        public SPListCollection Lists { get { return new SPListCollection(this); } }

        /// <summary>
        /// Gets the file at a web-relative or server-relative URL
        /// </summary>
        public SPFile GetFile(string url)
        {
            return new SPFile(this, url);
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }

    public class SPFolder
    {
        private readonly SPWeb web;

        internal SPFolder(SPWeb web)
        {
            this.web = web;
        }

        /// <summary>
        /// Gets the web-relative URL of the web's welcome page, empty when none is set
        /// </summary>
        public string WelcomePage
        {
            get
            {
                var setting = Path.Combine(this.web.FolderPath, SPWeb.WelcomePageSetting);
                return File.Exists(setting) ? File.ReadAllText(setting).Trim() : "";
            }
        }
    }

    public class SPListCollection
    {
        private readonly SPWeb web;

        internal SPListCollection(SPWeb web)
        {
            this.web = web;
        }

        /// <summary>
        /// Gets the list of that title, or null when the web has none
        /// </summary>
        public SPList TryGetList(string title)
        {
            foreach (var folder in new[] { "Lists/" + title, title })
            {
                var path = Path.Combine(this.web.FolderPath, folder);
                if (Directory.Exists(path))
                    return new SPList(path);
            }
            return null;
        }
    }

    public class SPList
    {
        private readonly string path;

        internal SPList(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Gets the files of the list, in the order of their names
        /// </summary>
        public List<SPListItem> Items
        {
            get { return Directory.GetFiles(this.path).OrderBy(file => file, StringComparer.Ordinal).Select(file => new SPListItem(file)).ToList(); }
        }

        /// <summary>
        /// Gets the item of that id; throws when the list has none
        /// </summary>
        public SPListItem GetItemByUniqueId(Guid uniqueId)
        {
            return this.Items.First(item => item.UniqueId == uniqueId);
        }
    }

    public class SPListItem
    {
        private readonly string path;

        internal SPListItem(string path)
        {
            this.path = Path.GetFullPath(path);
        }

        /// <summary>
        /// Gets an id that is the same each time for the same file
        /// </summary>
        public Guid UniqueId
        {
            get { return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(this.path))); }
        }

        /// <summary>
        /// Gets the content type that the item's XML names in its ContentType attribute, else Document
        /// </summary>
        public SPContentType ContentType
        {
            get
            {
                string name = null;
                try
                {
                    name = (string)XElement.Load(this.path).Attribute("ContentType");
                }
                catch (XmlException)
                {
                }
                return new SPContentType(name ?? "Document");
            }
        }

        public void Delete()
        {
            File.Delete(this.path);
        }
    }

    public class SPContentType
    {
        internal SPContentType(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    public class SPFile
    {
        private readonly SPWeb web;

        internal SPFile(SPWeb web, string url)
        {
            this.web = web;
            this.Url = url;
        }

        internal string Url { get; private set; }

        public SPListItem Item
        {
            get { return new SPListItem(new Uri(this.web.Url, this.Url).LocalPath); }
        }
    }
}

namespace Microsoft.SharePoint.Publishing
{
    /// <summary>
    /// A web with a Pages library, whose default page is the web's welcome page
    /// </summary>
    public class PublishingWeb
    {
        private readonly SPWeb web;

        private PublishingWeb(SPWeb web)
        {
            this.web = web;
        }

        public SPFile DefaultPage { get; set; }

        public static bool IsPublishingWeb(SPWeb web)
        {
            return Directory.Exists(Path.Combine(web.FolderPath, "Pages"));
        }

        public static PublishingWeb GetPublishingWeb(SPWeb web)
        {
            return new PublishingWeb(web);
        }

        /// <summary>
        /// Saves the default page as the web's welcome page
        /// </summary>
        public void Update()
        {
            File.WriteAllText(Path.Combine(this.web.FolderPath, SPWeb.WelcomePageSetting), this.DefaultPage.Url);
        }
    }
}
