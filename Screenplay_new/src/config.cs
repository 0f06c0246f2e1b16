using System.IO;
using System.Xml;
namespace Screenplay_new{
	/// <summary>
	/// Language and save path of the program, read from config.xml in the working folder.
	/// </summary>
	public class config{
		private string language = "en";
		private string savepath = ".";
		public void setLanguage(){
			string value = read("language");
			if (value != null){language = value;}
		}
		public void setSavepath(){
			string value = read("savepath");
			if (value != null){savepath = value;}
		}
		public string getLanguage(){return language;}
		public string getSavepath(){return savepath;}
		/// <summary>
		/// The text of /config/name, or null without config.xml or such an element.
		/// </summary>
		private string read(string name){
			if (!File.Exists("config.xml")){return null;}
			XmlDocument doc = new XmlDocument();
			doc.Load("config.xml");
			XmlNode node = doc.SelectSingleNode("/config/"+name);
			return node == null ? null : node.InnerText.Trim();
		}
	}
}
