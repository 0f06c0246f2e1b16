/*
 * Turns a scene's dialogue lines into speech with the SAPI speech library, either speaking them
 * aloud at once or recording each line to a wave file and logging it in the scene's audio XML.
 * TextToSpeech is the entry point: it fills voicelist and voc, then either speaks the lines
 * already in alldlg or, in record mode, reloads alldlg from the scene XML, passes it to StoreWaves
 * and then to writeXmlFile. StoreWaves fills in each Dialog's file name, length and timeline
 * range, and writeXmlFile copies those values into XML attributes. Wave lengths come from MCI
 * through ExtractSoundMetaData, and Dialog carries each line between these steps.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;

namespace Screenplay_new
{
    public class AudioComponent
    {
        /// <summary>
        /// Index into the installed voice list that CreateVoice switches voc to.
        /// </summary>
        public int choose;
        /// <summary>
        /// Holds Dialog objects; in record mode readDomXmlFile replaces it, so any lines the caller
        /// set are dropped on that path.
        /// </summary>
        public ArrayList alldlg = new ArrayList(); //Dialog
        String project;
        /// <summary>
        /// Root folder; project names a subfolder under it that holds the xml and audio folders.
        /// </summary>
        public String projectpath;
        /// <summary>
        /// Scene number, used to pick sceneN.xml and to name the wave files.
        /// </summary>
        public int aktsc;

        /// <summary>
        /// Created by TextToSpeech; CreateVoice and DirectSpeech both read its voice tokens, so
        /// they need TextToSpeech to have run first.
        /// </summary>
        SpeechLib.SpVoiceClass voc;
        public ArrayList voicelist; 

        [DllImport("winmm.dll")]
        private static extern Int32 mciSendString(
               String lpCommand,
               StringBuilder lpReturn,
               Int32 nReturnLength,
               IntPtr callBack);

        // Retrieves the short path form of a long path.

        [DllImport("kernel32")]
        private static extern Int32 GetShortPathName(
             String lpLongPath,
             StringBuilder lpShortPath,
             Int32 Buffer);

        /// <summary>
        /// Reply buffer for MCI status queries, read back as a string of at most 256 characters.
        /// </summary>
        StringBuilder buffer = new StringBuilder(256);
	

        /// <summary>
        /// Switches voc to the voice at index choose and speaks a test phrase; the result is always
        /// 0. Before TextToSpeech has run, voicelist is null.
        /// </summary>
        public int CreateVoice(int type)
        {
            // With no voices installed, nothing is set or spoken.
            if (voicelist.Count > 0)
            {
                SpeechLib.ISpeechObjectTokens voices;
                voices = voc.GetVoices("", "");
                voc.Voice = voices.Item(choose);
                voc.Speak("Thats my new friend", SpeechLib.SpeechVoiceSpeakFlags.SVSFDefault);
            }
            return 0;
        }
        /// <summary>
        /// modus picks the path: false speaks the current alldlg aloud, and true builds wave files
        /// for scene aktsc1 in version versnr and records them in the audio XML. The voice list is
        /// rebuilt on every call in the order GetVoices returns, so the index values in choose and
        /// Dialog.voice follow that order.
        /// </summary>
        public void TextToSpeech(bool modus, String project1, String projectpath, int aktsc1, int versnr)
        {
            voc = new SpeechLib.SpVoiceClass();
            voicelist = new ArrayList();

            SpeechLib.ISpeechObjectTokens voices;
            voices = voc.GetVoices("", "");
            foreach (SpeechLib.ISpeechObjectToken d in voices)
            {
                voicelist.Add(d.GetDescription(0));
            }

            project = project1;
            this.projectpath = projectpath;
            // The caller's lines in alldlg are spoken one by one.
            if (!modus) // einzeln
            {
                foreach (Dialog dlg1 in alldlg)
                {
                    DirectSpeech(dlg1.dialogue, dlg1.voice);
                    // aktsc is set only inside the loop, so with an empty alldlg it keeps its old
                    // value.
                    aktsc = aktsc1;
                }
            }
            else
            {
                aktsc = aktsc1;
                // Errors on this path are caught inside readDomXmlFile, so TextToSpeech itself
                // does not report them.
                readDomXmlFile(versnr);
            }
        }

        /// <summary>
        /// Uses a new voice object at full volume for each line, with the voice index looked up in
        /// voc's tokens. SVSFlagsAsync lets Speak return before the speech ends.
        /// </summary>
        private void DirectSpeech(String dlg, int voice)
        {
            SpeechLib.SpVoiceClass voc1 = new SpeechLib.SpVoiceClass();
            voc1.Volume = 100;
            if (voicelist.Count > 0)
            {
                SpeechLib.ISpeechObjectTokens voices;
                voices = voc.GetVoices("", "");
                voc1.Voice = voices.Item(voice);
            }
            voc1.Speak(dlg, SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync);
        }

        /// <summary>
        /// Writes one wave file per line and lays the lines end to end on a single timeline.
        /// Example: lengths 1200 and 800 give 0-1200 and 1200-2000. Any failure stops the loop and
        /// is passed on after the message, so the audio list is not written with default values.
        /// </summary>
        private void StoreWaves(int scnr)
        {
            try
            {
                SpeechLib.SpeechVoiceSpeakFlags SpFlags = SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync;
                SpeechLib.SpVoice Voice = new SpeechLib.SpVoiceClass();

                SpeechLib.ISpeechObjectTokens voices;
                voices = voc.GetVoices("", "");

                // Running end of the timeline in the units MCI reports; each line starts where the
                // previous one ended.
                Int32 sum = 0;
                foreach (Dialog dlg1 in alldlg)
                {
                    dlg1.speaker.Trim();

                    // Every line is recorded with the first installed voice, whatever its speaker.
                    Voice.Voice = voices.Item(0);

                    SpeechLib.SpeechStreamFileMode SpFileMode = SpeechLib.SpeechStreamFileMode.SSFMCreateForWrite;
                    SpeechLib.SpFileStream SpFileStream = new SpeechLib.SpFileStreamClass();

                    // File name is project#scene#id#.wav under projectpath\project\audio\voice;
                    // the folder must already exist for the stream to open.
                    SpFileStream.Open(projectpath + "\\" + project + "\\audio\\voice\\" + project + "#" + scnr + "#" + dlg1.id + "#.wav", SpFileMode, false);

                    Voice.AudioOutputStream = SpFileStream;
                    Voice.Speak(dlg1.dialogue, SpFlags);
                    // The wait lets the stream finish before Close and before MCI measures its
                    // length.
                    Voice.WaitUntilDone(-1);

                    SpFileStream.Close();
                    dlg1.filename = project + "#" + scnr + "#" + dlg1.id + "#.wav";

                    // An empty reply from ExtractSoundMetaData makes int.Parse throw, which ends
                    // the loop through the catch below.
                    dlg1.length = int.Parse(ExtractSoundMetaData("length", projectpath + "\\" + project + "\\audio\\voice\\" + project + "#" + scnr + "#" + dlg1.id + "#.wav"));
                    dlg1.format = "waveaudio";
                    dlg1.tcbegin = sum;
                    dlg1.tcend = dlg1.tcbegin + dlg1.length;
                    sum = sum + dlg1.length;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Something's gone wrong here.\n" + e.ToString());
                // readDomXmlFile catches the rethrow, so writeXmlFile is not reached after a
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Only the "length" query is handled; any other type, or a path that GetShortPathName
        /// cannot resolve, yields an empty string.
        /// </summary>
        private string ExtractSoundMetaData(string type, string filename)
        {
            if (type == "length")
            {
                // Filled with 256 spaces so that its Length, passed as the buffer size, is 256.
                StringBuilder shortPath = new StringBuilder(new string(' ', 256));

                if (GetShortPathName(filename, shortPath, shortPath.Length) > 0)
                {
                    // The MCI reply goes into the shared buffer field, emptied first so that a failed
                    // query leaves no earlier reply; the file is queried without being opened under
                    // an alias.
                    buffer.Length = 0;
                    mciSendString("status \"" + shortPath.ToString() + "\" length", buffer, 256, IntPtr.Zero);
                    return buffer.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Loads sceneN.xml for the current scene, takes the scene element whose version attribute
        /// equals vnr, and rebuilds alldlg from its speech children before recording and logging
        /// them. Example: aktsc 4 and vnr 2 load scene4.xml and select
        /// /scenes/scene[attribute::version='2'].
        /// </summary>
        private void readDomXmlFile(int vnr)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                alldlg = new ArrayList();
                doc.Load(projectpath + "\\" + project + "\\xml\\scenes\\scene" + aktsc + ".xml");
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                string xpathexpr1 = "/scenes/scene[attribute::version='" + vnr + "']";
                // If no scene has that version, node1 is null and the next line throws into the
                // catch below.
                XmlNode node1 = doc.SelectSingleNode(xpathexpr1, nsmgr);

                XmlNodeList speechdummy = node1.SelectNodes("speech");
                if (speechdummy != null)
                {
                    for (int i2 = 0; i2 < speechdummy.Count; i2++)
                    {
                        XmlAttribute idattrib = speechdummy[i2].Attributes["id"];
                        // Children are read by position: the first holds the speaker and the third
                        // the spoken text, so the scene XML must keep that order.
                        String speechname = speechdummy[i2].ChildNodes[0].InnerText.Trim();
                        String speechtext = speechdummy[i2].ChildNodes[2].InnerText;
                        Dialog newdialog = new Dialog();
                        // The id attribute must exist and hold an integer, or parsing throws and
                        // no audio is made.
                        newdialog.id = int.Parse(idattrib.InnerText);
                        newdialog.speaker = speechname;
                        newdialog.dialogue = speechtext;
                        alldlg.Add(newdialog);
                    }
                }

                StoreWaves(aktsc);
                writeXmlFile(aktsc);
            }
            catch
            {
                // Any failure, including a rethrow from StoreWaves, only shows this message;
                // nothing is returned to the caller.
                MessageBox.Show("Error creating Audio");
            }
        }

        /// <summary>
        /// Merges alldlg into audioN.xml for the given scene; the file must already exist with a
        /// sound root, to which new audio elements are appended.
        /// </summary>
        public void writeXmlFile(int scenenumber)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(projectpath + "\\" + project + "\\audio\\audio" + scenenumber + ".xml");
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            string xpathexpr1 = "/sound";
            XmlNode node1 = doc.SelectSingleNode(xpathexpr1, nsmgr);

            XmlNodeList resultList = doc.GetElementsByTagName("audio");
            // GetElementsByTagName searches the whole document, so a single audio element anywhere
            // selects the merge branch.
            if (resultList.Count > 0)
            {
                foreach (Dialog d in alldlg)
                {
                    xpathexpr1 = "/sound/audio[attribute::id='" + d.id + "']";
                    XmlNode resultNode = doc.SelectSingleNode(xpathexpr1, nsmgr);

                    // An existing element is overwritten by attribute position, so its attributes
                    // must be in the order id, filename, format, speaker, length, tcbegin, tcend.
                    if (resultNode != null) //vorhanden
                    {
                        resultNode.Attributes.Item(0).InnerText = d.id.ToString();
                        resultNode.Attributes.Item(1).InnerText = d.filename;
                        resultNode.Attributes.Item(2).InnerText = d.format;
                        resultNode.Attributes.Item(3).InnerText = d.speaker;
                        resultNode.Attributes.Item(4).InnerText = d.length.ToString();
                        resultNode.Attributes.Item(5).InnerText = d.tcbegin.ToString();
                        resultNode.Attributes.Item(6).InnerText = d.tcend.ToString();
                    }
                    else // nicht vorhanden
                    {
                        // A line whose id is not yet in the file gets a new element with the same
                        // seven attributes.
                        XmlNode newElem = doc.CreateElement("audio");

                        XmlAttribute xid = doc.CreateAttribute("id");
                        XmlAttribute xfile = doc.CreateAttribute("filename");
                        XmlAttribute xformat = doc.CreateAttribute("format");
                        XmlAttribute xchar = doc.CreateAttribute("speaker");
                        XmlAttribute xlength = doc.CreateAttribute("length");
                        XmlAttribute xtcbegin = doc.CreateAttribute("tcbegin");
                        XmlAttribute xtcend = doc.CreateAttribute("tcend");
                        xid.Value = d.id.ToString();
                        xfile.Value = d.filename;
                        xformat.Value = d.format;
                        xchar.Value = d.speaker;
                        xlength.Value = d.length.ToString();
                        xtcbegin.Value = d.tcbegin.ToString();
                        xtcend.Value = d.tcend.ToString();

                        newElem.Attributes.Append(xid);
                        newElem.Attributes.Append(xfile);
                        newElem.Attributes.Append(xformat);
                        newElem.Attributes.Append(xchar);
                        newElem.Attributes.Append(xlength);
                        newElem.Attributes.Append(xtcbegin);
                        newElem.Attributes.Append(xtcend);
                        node1.AppendChild(newElem);
                    }
                }
                doc.Save(projectpath + "\\" + project + "\\audio\\audio" + scenenumber + ".xml");
            }
            else
            {
                // The file has no audio elements yet, so every line is appended; the document is
                // saved after each one.
                foreach (Dialog d in alldlg)
                {
                    XmlNode newElem = doc.CreateElement("audio");

                    XmlAttribute xid = doc.CreateAttribute("id");
                    XmlAttribute xfile = doc.CreateAttribute("filename");
                    XmlAttribute xformat = doc.CreateAttribute("format");
                    XmlAttribute xchar = doc.CreateAttribute("speaker");
                    XmlAttribute xlength = doc.CreateAttribute("length");
                    XmlAttribute xtcbegin = doc.CreateAttribute("tcbegin");
                    XmlAttribute xtcend = doc.CreateAttribute("tcend");
                    xid.Value = d.id.ToString();
                    xfile.Value = d.filename;
                    xformat.Value = d.format;
                    xchar.Value = d.speaker;
                    xlength.Value = d.length.ToString();
                    xtcbegin.Value = d.tcbegin.ToString();
                    xtcend.Value = d.tcend.ToString();

                    newElem.Attributes.Append(xid);
                    newElem.Attributes.Append(xfile);
                    newElem.Attributes.Append(xformat);
                    newElem.Attributes.Append(xchar);
                    newElem.Attributes.Append(xlength);
                    newElem.Attributes.Append(xtcbegin);
                    newElem.Attributes.Append(xtcend);
                    node1.AppendChild(newElem);
                    doc.Save(projectpath + "\\" + project + "\\audio\\audio" + scenenumber + ".xml");
                }
            }
        }
    }

    /// <summary>
    /// Carries one spoken line from the scene XML or the caller through recording into the audio
    /// XML.
    /// </summary>
    public class Dialog
    {
        public int id;
        public String speaker;
        public String dialogue;
        /// <summary>
        /// Set by StoreWaves to the wave file name without its folder.
        /// </summary>
        public String filename;
        public String format;
        public int length;
        /// <summary>
        /// tcbegin and tcend mark where the line sits on the scene timeline; tcend is tcbegin plus
        /// length.
        /// </summary>
        public int tcbegin;
        public int tcend;
        public int voice; // for direct speech
        public Dialog()
        {
        }
    }
}
