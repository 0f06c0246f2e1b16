/*
 * Holds a project's fields and writes them to savepath\title.xml. createProject makes the project
 * folder with its xml, audio and media subfolders, then calls saveProject. saveProject loads that
 * file or starts a new project root, overwrites the root attributes, and stamps the save time on
 * the version element with the current version id, adding that element if it is new. checkProject
 * tells a project file from other files by its root name and its currentversion attribute. The
 * save methods take every value as arguments and neither read nor change the fields.
 */
using System.IO;
using System.Xml;
namespace Screenplay_new{
	/// <summary>
	/// The project's fields, and its file savepath\title.xml with one version element per saved version.
	/// </summary>
	public class project{
		private string title = "";
		private string author = "";
		private string timestamp = "";
		private string owner = "";
		private string description = "";
		private string version = "";
		private int versionid;
		private int scenemax;
		private int pid;
		public string getProcettitle(){return title;}
		public void setProjecttitle(string title){this.title = title;}
		public string getAuthor(){return author;}
		public void setAuthor(string author){this.author = author;}
		public string getTimestamp(){return timestamp;}
		public void setTimestamp(string timestamp){this.timestamp = timestamp;}
		public string getOwner(){return owner;}
		public void setOwner(string owner){this.owner = owner;}
		public string getDescription(){return description;}
		public void setDescription(string description){this.description = description;}
		public string getVersion(){return version;}
		public void setVersion(string version){this.version = version;}
		public int getVersionid(){return versionid;}
		public void setVersionid(int versionid){this.versionid = versionid;}
		public int getScenemax(){return scenemax;}
		public void setScenemax(int scenemax){this.scenemax = scenemax;}
		public int getPid(){return pid;}
		public void setPid(int pid){this.pid = pid;}
		/// <summary>
		/// Makes the project's folders and a new project file.
		/// </summary>
		public void createProject(string savepath, string title, string author, string timestamp, string owner, string description, string version, int versionid, int scenemax, int pid){
			// The folder is savepath\title, while saveProject writes the project file beside it as
			// savepath\title.xml, not inside it.
			string folder = savepath+"\\"+title;
			foreach (string sub in new string[]{"\\xml\\scenes","\\xml\\timeline","\\audio\\voice","\\media"}){
				Directory.CreateDirectory(folder+sub);
			}
			saveProject(savepath, title, author, timestamp, owner, description, version, versionid, scenemax, pid);
		}
		/// <summary>
		/// Writes the fields into the project file and adds the version with its time.
		/// </summary>
		public void saveProject(string savepath, string title, string author, string timestamp, string owner, string description, string version, int versionid, int scenemax, int pid){
			string file = savepath+"\\"+title+".xml";
			XmlDocument doc = new XmlDocument();
			if (File.Exists(file)){doc.Load(file);}
			else{doc.AppendChild(doc.CreateElement("project"));}
			XmlElement root = doc.DocumentElement;
			root.SetAttribute("name", title);
			root.SetAttribute("author", author);
			root.SetAttribute("description", description);
			root.SetAttribute("owner", owner);
			root.SetAttribute("version", version);
			root.SetAttribute("currentversion", versionid.ToString());
			root.SetAttribute("scenemaximum", scenemax.ToString());
			root.SetAttribute("id", pid.ToString());
			// Saving again under the same versionid only updates that version's time. For example,
			// saving versions 1, 2 and then 2 again leaves two version elements.
			XmlElement node = (XmlElement)root.SelectSingleNode("version[@id='"+versionid+"']");
			if (node == null){
				node = doc.CreateElement("version");
				node.SetAttribute("id", versionid.ToString());
				root.AppendChild(node);
			}
			node.SetAttribute("time", timestamp);
			doc.Save(file);
		}
		/// <summary>
		/// 1 for a project file, 0 for any other file.
		/// </summary>
		public int checkProject(string file){
			try{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(file);
				// A file with a project root but no currentversion attribute, or a file that is
				// not XML, gives 0; other errors, such as a missing file, still throw.
				return doc.DocumentElement.Name == "project" && doc.DocumentElement.HasAttribute("currentversion") ? 1 : 0;
			}
			catch (XmlException){
				return 0;
			}
		}
	}
}
