/*
 * Reads and writes sprite files as a flat run of separately serialized values through one shared
 * BinaryFormatter, so every reader must unbox the same types in the same order that its writer
 * used. Save writes a header, then the limb tree depth first from the master limb, then
 * animations, frames, draw sequences and per-limb frame data. Load picks one of four readers by
 * extension; they differ in the fields each record holds and the bitmaps each image list carries.
 * Costume files carry limb records up to the end of the stream and are merged onto the default
 * costume's limbs. The field fs and the debug state are shared by every method.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;

using System.IO;

using System.Drawing;
using System.Drawing.Imaging;

using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using Math3;
using BinTree;

namespace SpriteEditor_2017
{
    public class classSpriteMaker
    {

        /// <summary>
        /// The constructor sets this to the most recently created object. Because it is static, a
        /// second classSpriteMaker replaces the first for every reader of instance.
        /// </summary>
        public static classSpriteMaker instance;

        /// <summary>
        /// These placeholders stand in for the hinge data of the master limb, which has no hinge.
        /// The hinge-name constant appears only in debug text. The master-limb name and the four
        /// zero contacts below are serialized, so every limb record has the same shape and the
        /// loaders can read master and slave records the same way.
        /// </summary>
        private const string conMasterLimb_HingeName = "___none___";
        private const string conMasterLimb_MasterLimb = "___none___";
        private const double conMasterLimb_Contact_MasterRad = 0.0;
        private const double conMasterLimb_Contact_MasterMag = 0.0;
        private const double conMasterLimb_Contact_SlaveRad = 0.0;
        private const double conMasterLimb_Contact_SlaveMag = 0.0;

        /// <summary>
        /// These are the extensions the savers append. Save always writes .sp6 and
        /// Save_OBSOLETE_SP5 writes .sp5; .sp3 and .sp4 are only read here. Load does not use these
        /// strings to choose a reader: it matches the upper-cased extension against the names of
        /// enuFileExtensionsSupported.
        /// </summary>
        public const string conSpriteFileExtension3 = ".sp3";
        public const string conSpriteFileExtension4 = ".sp4";
        public const string conSpriteFileExtension5 = ".sp5";
        public const string conSpriteFileExtension6 = ".sp6";
        /// <summary>
        /// The side file beside a text sprite, holding its font and colours. TextSpriteFilename
        /// swaps whatever sprite extension a path has for this one.
        /// </summary>
        public const string conTextSpriteFileExtension = ".spT";

        /// <summary>
        /// Costume files, written by Save_CostumeInfo and read by Load_CostumeInfo.
        /// Save_CostumeInfo drops the file name's existing extension before adding this one.
        /// </summary>
        public const string conCostumeInfoFileExtension = ".cst";

        /// <summary>
        /// The number of rotated images that the GenerateAtLoadTime branch of Load_SP6 fills for
        /// each image list. There it is a fixed 32, independent of the sprite's own
        /// NumImagesPerQuadrant.
        /// </summary>
        public const int conNumImagesPerQuadrant = 32;

        /// <summary>
        /// One formatter handles every read and write. Each Serialize call writes one boxed value,
        /// and readers cast each Deserialize result back with an unbox cast that must name the
        /// exact stored type. For example, the rotation mode is written as (byte), so it is read as
        /// (byte) before becoming the enum, and an int read as (double) would throw
        /// InvalidCastException. The binder limits which types Deserialize will build from a file.
        /// </summary>
        public static BinaryFormatter formatter = new BinaryFormatter() { Binder = new SpriteFileBinder() };

        /// <summary>
        /// Restricts deserialization to the primitive types these files use plus Bitmap. Any other
        /// type name in the stream ends the read with a SerializationException, which the loaders'
        /// catch blocks report as a load error.
        /// </summary>
        private sealed class SpriteFileBinder : SerializationBinder
        {
            /// <summary>
            /// string, int, bool, byte, double and float cover every value the writers in this
            /// class serialize, including the float font size and the byte opacity and
            /// colour-filter channels.
            /// </summary>
            private static readonly Type[] allowedTypes =
            {
                typeof(string), typeof(int), typeof(bool), typeof(byte),
                typeof(double), typeof(float), typeof(Bitmap)
            };

            /// <summary>
            /// A type matches when its full name equals typeName exactly and its assembly's simple
            /// name equals the requested one, ignoring case. Version, culture and key token in
            /// assemblyName therefore play no part. For example, a stream naming System.Int32 from
            /// the assembly that holds typeof(int) resolves to typeof(int) whatever version it
            /// records.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // AssemblyName parses the whole display string, so only its Name part is compared
                // below.
                string asmName = new AssemblyName(assemblyName).Name;
                foreach (Type t in allowedTypes)
                {
                    if (string.Equals(t.FullName, typeName, StringComparison.Ordinal)
                        && string.Equals(t.Assembly.GetName().Name, asmName, StringComparison.OrdinalIgnoreCase))
                        return t;
                }
                // There is no fallback to default binding: an unlisted type aborts the whole
                // Deserialize call, and with it the rest of the file.
                throw new SerializationException("Unexpected type in sprite file: " + typeName);
            }
        }

        /// <summary>
        /// Draw-sequence value meaning "skip this slot". Save writes it as the name
        /// "-do-not-draw-". On load that name normally finds no limb, IndexOf returns -1, and the
        /// slot becomes this value again. This is a public static field, not a constant, so
        /// changing it changes what Save treats as do-not-draw.
        /// </summary>
        public static int cLimb_DoNotDraw = -1;

        /// <summary>
        /// Stream for the file being saved or loaded. The savers, the file loaders and debug share
        /// it; debug reads fs.Position for its messages. Each method opens a new stream into this
        /// field and closes it when it ends.
        /// </summary>
        FileStream fs = null;
        /// <summary>
        /// Collects indented debug lines in rtf mode. debugClear empties it at the start of each
        /// save or load, and debugSave writes it to disk.
        /// </summary>
        RichTextBox rtxDebug = new RichTextBox();
        /// <summary>
        /// The nesting depth debug uses for indenting. The save and load loops set it to values
        /// from 0 to 3 as they enter limbs, animations, frames and records.
        /// </summary>
        int intDebugIndent = 0;
        /// <summary>
        /// Base name for the .rtf and .txt files that debugSave writes under strDebugPath. The
        /// savers set it to rtfSave, and an error inside an animation during a load sets it to
        /// rtf_Load.
        /// </summary>
        string strDebugFilename = "debug";
        string strDebugPath = "c:\\debug\\";

        /// <summary>
        /// Selects where debug and debugSave send text; with none, both do nothing.
        /// </summary>
        enuDebugOutput _eDebugOutput = enuDebugOutput.none;

        /// <summary>
        /// The longest name FormatString keeps. Longer sprite, animation and limb names are cut to
        /// their first 120 characters before being written, so two long names that share those
        /// characters read back the same.
        /// </summary>
        const int conMaxNameSize = 120;

        /// <summary>
        /// The member names double as file extensions. GetSpriteVersionByFilename compares an
        /// upper-cased extension with these names, and FileFileExtension_GetString builds dialog
        /// filters from them. The last member counts the others and is also the not-found result.
        /// </summary>
        public enum enuFileExtensionsSupported
        {
            SP3,
            SP4,
            SP5,
            SP6,
            All,
            _numFileExtensionsSupported
        }

        /// <summary>
        /// Scratch record for one limb during a load. It holds the raw names, both contact
        /// coordinates, and the bitmaps of the image list being read. Load_CostumeInfo also keeps
        /// it on the built limb, so the hinge rebuild can use the contacts read from the file.
        /// </summary>
        public class classLoadLimbsInfo
        {
            public string LimbName;
            public string HingeName;
            public string MasterLimbName;
            public classRadialCoordinate cRad_ContactMaster;
            public classRadialCoordinate cRad_ContactSlave;

            /// <summary>
            /// Holds the bitmaps of one image list until they are copied into the limb's array. The
            /// loaders clear it after each copy, so the next list starts again at index 0.
            /// </summary>
            public List<Bitmap> lstBmp = new List<Bitmap>();
        }

        /// <summary>
        /// Orders strings with string.Compare, a culture-sensitive comparison, so the result
        /// follows the current culture's sorting rather than raw character codes.
        /// </summary>
        public class Compare_Alphabetical : IComparer<string>
        {
            public int Compare(string str1, string str2)
            {
                return string.Compare(str1, str2);
            }
        }

        /// <summary>
        /// Orders strings by length only, shorter first. For example, "arm" against "torso" gives
        /// -1, and "leg" against "arm" gives 0 whatever the letters. A null string throws
        /// NullReferenceException because Length is read without a check.
        /// </summary>
        public class Compare_StringLength : IComparer<string>
        {
            public int Compare(string str1, string str2)
            {
                int intLength1 = str1.Length;
                int intLength2 = str2.Length;
                if (intLength1 > intLength2)
                    return 1;
                else if (intLength1 < intLength2)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Debug destinations. output prints each message with the stream position, txt appends to
        /// a text file, and rtf collects indented lines in rtxDebug for debugSave.
        /// </summary>
        enum enuDebugOutput
        {
            none = 0,
            output = 1,
            rtf = 2,
            txt = 3
        }

        /// <summary>
        /// Creating a maker makes it the static instance, replacing any earlier one.
        /// </summary>
        public classSpriteMaker()
        {
            instance = this;
        }

        //--------------------------------[Utility]----------------------------------
        enuFileExtensionsSupported GetSpriteVersionByFilename(string strFilename)
        {
            // Takes the text after the last '.', upper-cases it, and compares it case-sensitively
            // with each enum name. Only SP3 to SP6 can match, because the other names are not all
            // upper case. "C:\sprites\hero.sp6" gives "SP6" and returns SP6, while "hero.all"
            // gives "ALL", which does not equal "All". A name with no '.', or whose only '.' is
            // its first character, returns _numFileExtensionsSupported, which Load treats as
            // unsupported.
            int index = strFilename.LastIndexOf('.');
            if (index > 0)
            {
                string ext = strFilename.Substring(index + 1).ToUpper();
                for (int i = 0; i < (int)enuFileExtensionsSupported._numFileExtensionsSupported; i++)
                {
                    enuFileExtensionsSupported eExtension = (enuFileExtensionsSupported)i;
                    string strExtensionCheck = eExtension.ToString();
                    if (string.Compare(ext, strExtensionCheck) == 0)
                        return eExtension;
                }
            }

            return enuFileExtensionsSupported._numFileExtensionsSupported;
        }
        
        /// <summary>
        /// Builds a file-dialog filter string: a description and a pattern separated by '|'. SP6
        /// gives "(*.SP6) | *.SP6", and All gives the filter that matches every file.
        /// </summary>
        public static string FileFileExtension_GetString(enuFileExtensionsSupported eExtension)
        {
            switch(eExtension)
            {
                case enuFileExtensionsSupported.All:
                    return "All files (*.*)|*.*";
            }

            return "(*." + eExtension.ToString() + ") | *." + eExtension.ToString();
        }

        /// <summary>
        /// Names longer than conMaxNameSize are cut to their first 120 characters before they are
        /// written. The loaders Trim most names they read, so leading and trailing spaces in an
        /// animation or draw-sequence name do not survive a save and load.
        /// </summary>
        public string FormatString(string str)
        {
            if (str.Length > conMaxNameSize)
                str = str.Substring(0, conMaxNameSize);
            else
                str.PadRight(conMaxNameSize);

            return str;
        }

        //-----------------------------------------[ LOAD SPRITE / SAVE ]-------------------------------
        public classSprite New(string name)
        {
            // Returns a fresh sprite with the given name; nothing is read from or written to disk.
            return new classSprite(name);
        }

        /// <summary>
        /// Writes the sprite in the current .sp6 layout. It renames the sprite after the file and
        /// rewrites strFilename through the ref parameter, so the caller sees the final path. The
        /// order of the Serialize calls is the file format: Load_SP6 reads the same values in the
        /// same order, so adding, removing or reordering a write needs the same change there.
        /// Errors inside the try are shown in a message box when classSprite.ShowErrorMessages is
        /// set and otherwise dropped; the stream is closed either way.
        /// </summary>
        public void Save(ref classSprite cSprite, ref string strFilename)
        {
            // Everything from the file name's first '.' onwards is dropped before ".sp6" is
            // added, so "hero.sp5" becomes "hero.sp6"; a '.' in a folder name is kept.
            int index = strFilename.IndexOf('.', strFilename.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) + 1);
            if (index > 0)
                strFilename = strFilename.Substring(0, index);

            strFilename = strFilename + conSpriteFileExtension6;
            // The sprite takes its name from the file: the text after the last backslash, up to
            // that text's first '.'. So "C:\art\hero.sp6" renames the sprite "hero". Only
            // backslashes are searched here, so a path with no backslash, or with one only at the
            // start, leaves the sprite name unchanged.
            int indexBackslash = strFilename.LastIndexOf('\\');
            if (indexBackslash > 0)
            {
                string spriteName = strFilename.Substring(indexBackslash + 1);
                int indexDot = spriteName.IndexOf(".");
                if (indexDot > 0)
                    spriteName = spriteName.Substring(0, indexDot);

                cSprite.Name = spriteName;
            }

            debugClear();
            eDebugOutput = enuDebugOutput.none;

            // A text sprite's font and colours go to a .spT side file first. This call is outside
            // the try, so an exception from it leaves Save before the main file is opened.
            if (cSprite.TextSprite)
                TextSpriteInfo_Save(ref cSprite.textSpriteInfo, strFilename);

            try
            {
                // FileMode.Create replaces any existing file of that name, so a failed save can
                // leave a truncated file behind.
                fs = new FileStream(strFilename, FileMode.Create);

                fs.Position = 0;

                // The header is the name, the images per quadrant, the RAM-cache flag, the
                // rotation mode as a byte, and then the limb count that tells Load_SP6 how many
                // limb records follow.
                formatter.Serialize(fs, FormatString(cSprite.Name));
                debug("after sprite name " + cSprite.Name);

                formatter.Serialize(fs, cSprite.NumImagesPerQuadrant);
                debug("after NumIMagesPerQuadrant " + cSprite.NumImagesPerQuadrant.ToString());

                formatter.Serialize(fs, cSprite.UseRamCache);
                debug("after boolean : use RAM cache");

                //6_26_2018 - explicit casting objects
                formatter.Serialize(fs, (byte)cSprite.eRotatedLimbImage);
                debug("after eRotatedLimbImage");

                // The count written is lstLimbs.Count, but the records come from walking the tree
                // below, and the loader reads exactly this many records. So every listed limb must
                // be reachable from the master limb through its slaves, and no other limb may be.
                // Otherwise the animation section is read from the wrong place.
                formatter.Serialize(fs, cSprite.cCostumeInfo_Default.lstLimbs.Count);
                debug("after Limbs.Count " + cSprite.cCostumeInfo_Default.lstLimbs.Count.ToString());
                
                // The depth-first walk writes each master before its slaves. That lets the loader
                // find a slave's master by name when it reaches the slave's record.
                Save_LimbRecursion(ref cSprite.cCostumeInfo_Default.cLimb_Master, ref fs);

                eDebugOutput = enuDebugOutput.none;
                intDebugIndent = 0;

                // Animation section: each animation's name and frame count, then, per frame, the
                // mirror flags, the relative-to limb name, the draw sequence and the per-limb data
                // records.
                formatter.Serialize(fs, cSprite.lstAnimations.Count);
                debug("after animations count");

                debug("forEach Animation");
                for (int intAnimationCounter = 0; intAnimationCounter < cSprite.lstAnimations.Count; intAnimationCounter++)
                {
                    intDebugIndent = 1;

                    classAnimation cAnimation = cSprite.lstAnimations[intAnimationCounter];

                    debug("-------------------------------- start animation " + cAnimation.Name + "-----------------------------");

                    formatter.Serialize(fs, FormatString(cAnimation.Name));
                    debug("after animation name " + cAnimation.Name);

                    intDebugIndent = 1;
                    formatter.Serialize(fs, cAnimation.lstFrames.Count);
                    debug("after FramesCount " + cAnimation.lstFrames.Count.ToString());

                    debug("forEAch Frame");
                    for (int intFrameCounter = 0; intFrameCounter < cAnimation.lstFrames.Count; intFrameCounter++)
                    {
                        intDebugIndent = 2;
                        debug("forEAch --------------------------------------Frame[" + intFrameCounter.ToString() + "] loopStart----------------------------------");

                        classAnimation_Frame cFrame = cAnimation.lstFrames[intFrameCounter];

                        formatter.Serialize(fs, cFrame.Vertical_Mirror);
                        debug("after vertical mirror " + cFrame.Vertical_Mirror.ToString());
                        formatter.Serialize(fs, cFrame.Horizontal_Mirror);
                        debug("after Horizontal mirror " + cFrame.Horizontal_Mirror.ToString());
                        
                        // Limb_DrawRelativeTo is an index into lstLimbs, but it is stored as the
                        // limb's name, and the loader turns names back into indexes into its own
                        // rebuilt lstLimbs. A negative index is stored as the string "null".
                        // Unless a limb has that name, the loader's lookup finds nothing and the
                        // index becomes -1 again.
                        int intRelativeTo = cFrame.Limb_DrawRelativeTo;
                        formatter.Serialize(fs, (intRelativeTo > -1) ? cSprite.cCostumeInfo_Default.lstLimbs[intRelativeTo].Name : "null");

                        debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                        //write out the Drawsequence
                        formatter.Serialize(fs, cFrame.lstDrawSequence.Count);
                        debug("after drawSequence Count " + cFrame.lstDrawSequence.Count.ToString());

                        debug("forEAch DrawSequenceLimb");
                        for (int intDSCounter = 0; intDSCounter < cFrame.lstDrawSequence.Count; intDSCounter++)
                        {
                            // Each draw-sequence entry is an index into lstLimbs. A non-negative
                            // entry is written as that limb's name through FormatString, and
                            // cLimb_DoNotDraw as the marker "-do-not-draw-". For example, a
                            // sequence 2, -1, 0 becomes the names of limbs 2 and 0 with the marker
                            // between them.
                            classSprite_Limb limb = (cFrame.lstDrawSequence[intDSCounter] >= 0) ? cSprite.cCostumeInfo_Default.lstLimbs[cFrame.lstDrawSequence[intDSCounter]] : null;
                            debug("-----------" + intDSCounter.ToString() + ":" + ((limb != null) ? limb.Name : "null") + " -------------");

                            intDebugIndent = 3;

                            if (cFrame.lstDrawSequence[intDSCounter] == cLimb_DoNotDraw)
                            {
                                formatter.Serialize(fs, FormatString("-do-not-draw-"));
                                debug("after -do-not-draw-");
                            }
                            else
                            {
                                formatter.Serialize(fs, FormatString(limb.Name));
                                debug("after " + limb.Name);
                            }
                        }

                        intDebugIndent = 2;
                        debug("forEach LimbData-----------------------------------------------");

                        // The loader reads as many limb-data records as there were draw-sequence
                        // entries, so lstData.Count must equal lstDrawSequence.Count for the file
                        // to load. Each record holds the limb's name, the override flag, the
                        // angle, the contact-magnitude factor, the opacity, the colour-filter flag
                        // with its R, G and B bytes, and the image-list name.
                        for (int i = 0; i < cAnimation.lstFrames[intFrameCounter].lstData.Count; i++)
                        {
                            intDebugIndent = 3;

                            classAnimation_Frame_LimbData cData = cFrame.lstData[i];

                            debug("-------------limb:" + i.ToString() + "(" + cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name + ")---------------");

                            formatter.Serialize(fs, FormatString(cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name));
                            debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name);

                            formatter.Serialize(fs, cData.Override);
                            debug("after Override" + cData.Override.ToString());

                            // Angle and the factor are doubles, the same boxed type as the loader's
                            // (double) unbox. A float written here would make the load throw
                            // InvalidCastException.
                            formatter.Serialize(fs, cData.Angle);
                            debug("after Angle" + cData.Angle.ToString());

                            formatter.Serialize(fs, cData.SlaveContactMagnitude_Factor);
                            debug("after SCMag_Factor" + cData.SlaveContactMagnitude_Factor.ToString());

                            // Opacity is boxed as whatever type the property has, and Load_SP6
                            // unboxes it as byte, so the property's type must stay byte for files
                            // to read back.
                            formatter.Serialize(fs, cData.Opacity);
                            debug("after opacity");

                            formatter.Serialize(fs, cData.ColorFilter.Valid);
                            debug("after Color-filter.valid");

                            // Only the three colour channels are stored. Alpha is dropped, and the
                            // loader rebuilds the colour with Color.FromArgb, which makes it fully
                            // opaque, so a filter colour with alpha 100 reads back with alpha 255.
                            formatter.Serialize(fs, cData.ColorFilter.clr.R);
                            debug("after Color_filter.clr.R");
                            formatter.Serialize(fs, cData.ColorFilter.clr.G);
                            debug("after Color_filter.clr.G");
                            formatter.Serialize(fs, cData.ColorFilter.clr.B);
                            debug("after Color_filter.clr.B");


                            formatter.Serialize(fs, cData.ImageList_Name);
                            debug("after LimbDrawList_Name " + cData.ImageList_Name);
                        }
                        debug("forEach Frame loopEnd");
                    }
                    debug("END OF aNIMATION " + cAnimation.Name);
                }
                intDebugIndent = 0;
                debug("AFter Animation Loop");


            }
            catch (Exception ex)
            {
                // Any failure in the body lands here, for example a limb index out of range or a
                // disk error. Whatever was written before the failure stays in the file.
                if (classSprite.ShowErrorMessages) 
                    MessageBox.Show("Error saving File(" + strFilename + "):" + ex.Message, "Error");
            }

            strDebugFilename = "rtfSave";
            eDebugOutput = enuDebugOutput.none;
            debugSave();

            // fs is the shared field. If the FileStream constructor failed, it still holds the
            // previous stream, or null, and closing a stream that is already closed is allowed.
            if (fs != null)
                fs.Close();
        }
        /// <summary>
        /// Writes the older .sp5 layout that Load_SP5 reads. The steps match Save except: the
        /// header has no rotation-mode byte, every image list holds NumImagesPerQuadrant bitmaps,
        /// and frame data records stop after the contact-magnitude factor with the image-list name
        /// last. Like Save, it replaces everything from the file name's first '.' and renames the
        /// sprite after the file.
        /// </summary>
        public void Save_OBSOLETE_SP5(ref classSprite cSprite, ref string strFilename)
        {
            int index = strFilename.IndexOf('.', strFilename.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) + 1);
            if (index > 0)
                strFilename = strFilename.Substring(0, index);

            strFilename = strFilename + conSpriteFileExtension5;
            // Same naming rule as Save: the text after the last backslash, up to its first '.',
            // becomes the sprite name. For example, "C:\art\hero.sp5" gives "hero".
            int indexBackslash = strFilename.LastIndexOf('\\');
            if (indexBackslash > 0)
            {
                string spriteName = strFilename.Substring(indexBackslash + 1);
                int indexDot = spriteName.IndexOf(".");
                if (indexDot > 0)
                    spriteName = spriteName.Substring(0, indexDot);

                cSprite.Name = spriteName;
            }

            debugClear();
            eDebugOutput = enuDebugOutput.none;

            // The .spT side file is written outside the try here too, so a failure there ends the
            // save before the .sp5 file is created.
            if (cSprite.TextSprite)
                TextSpriteInfo_Save(ref cSprite.textSpriteInfo, strFilename);

            try
            {
                fs = new FileStream(strFilename, FileMode.Create);

                fs.Position = 0;

                formatter.Serialize(fs, FormatString(cSprite.Name));
                debug("after sprite name " + cSprite.Name);

                formatter.Serialize(fs, cSprite.NumImagesPerQuadrant);
                debug("after NumIMagesPerQuadrant " + cSprite.NumImagesPerQuadrant.ToString());

                formatter.Serialize(fs, cSprite.UseRamCache);
                debug("before boolean : use RAM cache");

                // Load_SP5 reads this count as the number of limb records, so it must equal the
                // number of limbs reachable from the master through slaves.
                formatter.Serialize(fs, cSprite.cCostumeInfo_Default.lstLimbs.Count);
                debug("after Limbs.Count " + cSprite.cCostumeInfo_Default.lstLimbs.Count.ToString());

                // Load_SP5 always reads NumImagesPerQuadrant bitmaps per list, so the limbs are
                // written through the recursion that writes that many whatever the rotation mode.
                Save_CostumeInfo_Recursion(ref cSprite.cCostumeInfo_Default.cLimb_Master, ref fs);

                eDebugOutput = enuDebugOutput.none;
                intDebugIndent = 0;

                formatter.Serialize(fs, cSprite.lstAnimations.Count);
                debug("after animations count");

                debug("forEach Animation");
                for (int intAnimationCounter = 0; intAnimationCounter < cSprite.lstAnimations.Count; intAnimationCounter++)
                {
                    intDebugIndent = 1;

                    classAnimation cAnimation = cSprite.lstAnimations[intAnimationCounter];

                    debug("-------------------------------- start animation " + cAnimation.Name + "-----------------------------");

                    formatter.Serialize(fs, FormatString(cAnimation.Name));
                    debug("after animation name " + cAnimation.Name);

                    intDebugIndent = 1;
                    formatter.Serialize(fs, cAnimation.lstFrames.Count);
                    debug("after FramesCount " + cAnimation.lstFrames.Count.ToString());

                    debug("forEAch Frame");
                    for (int intFrameCounter = 0; intFrameCounter < cAnimation.lstFrames.Count; intFrameCounter++)
                    {
                        intDebugIndent = 2;
                        debug("forEAch --------------------------------------Frame[" + intFrameCounter.ToString() + "] loopStart----------------------------------");

                        classAnimation_Frame cFrame = cAnimation.lstFrames[intFrameCounter];

                        formatter.Serialize(fs, cFrame.Vertical_Mirror);
                        debug("after vertical mirror " + cFrame.Vertical_Mirror.ToString());
                        formatter.Serialize(fs, cFrame.Horizontal_Mirror);
                        debug("after Horizontal mirror " + cFrame.Horizontal_Mirror.ToString());
                        
                        // The relative-to limb is stored by name, or as "null" when the index is
                        // negative, exactly as Save does.
                        int intRelativeTo = cFrame.Limb_DrawRelativeTo;
                        formatter.Serialize(fs, (intRelativeTo > -1) ? cSprite.cCostumeInfo_Default.lstLimbs[intRelativeTo].Name : "null");
                        debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                        //write out the Drawsequence
                        formatter.Serialize(fs, cFrame.lstDrawSequence.Count);
                        debug("after drawSequence Count " + cFrame.lstDrawSequence.Count.ToString());

                        debug("forEAch DrawSequenceLimb");
                        for (int intDSCounter = 0; intDSCounter < cFrame.lstDrawSequence.Count; intDSCounter++)
                        {
                            classSprite_Limb limb = (cFrame.lstDrawSequence[intDSCounter] >= 0) ? cSprite.cCostumeInfo_Default.lstLimbs[cFrame.lstDrawSequence[intDSCounter]] : null;
                            debug("-----------" + intDSCounter.ToString() + ":" + ((limb != null) ? limb.Name : "null") + " -------------");

                            intDebugIndent = 3;
                            // cLimb_DoNotDraw entries become the "-do-not-draw-" marker, and other
                            // entries the name of the limb at that index.
                            if (cFrame.lstDrawSequence[intDSCounter] == cLimb_DoNotDraw)
                            {
                                formatter.Serialize(fs, FormatString("-do-not-draw-"));
                                debug("after -do-not-draw-");
                            }
                            else
                            {
                                formatter.Serialize(fs, FormatString(limb.Name));
                                debug("after " + limb.Name);
                            }
                        }

                        intDebugIndent = 2;
                        debug("forEach LimbData-----------------------------------------------");

                        // There is no opacity or colour filter here. Load_SP5 reads name, override
                        // flag, angle, factor and image-list name, so this record must keep
                        // exactly that order.
                        for (int i = 0; i < cAnimation.lstFrames[intFrameCounter].lstData.Count; i++)
                        {
                            intDebugIndent = 3;

                            classAnimation_Frame_LimbData cData = cFrame.lstData[i];

                            debug("-------------limb:" + i.ToString() + "(" + cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name + ")---------------");

                            formatter.Serialize(fs, FormatString(cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name));
                            debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cData.intLimbIndex].Name);

                            formatter.Serialize(fs, cData.Override);
                            debug("after Override" + cData.Override.ToString());

                            formatter.Serialize(fs, cData.Angle);
                            debug("after Angle" + cData.Angle.ToString());

                            formatter.Serialize(fs, cData.SlaveContactMagnitude_Factor);
                            debug("after SCMag_Factor" + cData.SlaveContactMagnitude_Factor.ToString());

                            formatter.Serialize(fs, cData.ImageList_Name);
                            debug("after LimbDrawList_Name " + cData.ImageList_Name);
                        }
                        debug("forEach Frame loopEnd");
                    }
                    debug("END OF aNIMATION " + cAnimation.Name);
                }
                intDebugIndent = 0;
                debug("AFter Animation Loop");


            }
            catch (Exception ex)
            {
                // Errors are shown only when ShowErrorMessages is set, and the partly written .sp5
                // file is left in place.
                if (classSprite.ShowErrorMessages) MessageBox.Show("Error saving File(" + strFilename + "):" + ex.Message, "Error");
            }

            strDebugFilename = "rtfSave";
            eDebugOutput = enuDebugOutput.none;
            debugSave();

            if (fs != null)
                fs.Close();
        }
        /// <summary>
        /// Writes one limb record, then, recursively, the records of its slaves in lstHinge_Slaves
        /// order. A record holds the name, the master's name, the hinge's master and slave contacts
        /// as radians and magnitude, the image-list count, and each list's name and bitmaps. The
        /// number of bitmaps depends on the sprite's rotation mode: NumImagesPerQuadrant in
        /// SaveToFile mode, otherwise only bmpImages[0], from which Load_SP6 regenerates.
        /// </summary>
        void Save_LimbRecursion(ref classSprite_Limb cLimb, ref FileStream fs)
        {
            intDebugIndent = 1;

            debug("Begin Recursion");

            debug("before cLimb.Name");

            // The limb name is written without FormatString, so it is not cut to 120 characters.
            // The loaders also read it without Trim.
            formatter.Serialize(fs, cLimb.Name);
            debug("after cLimb.Name " + cLimb.Name);

            // A limb with no hinge is written as the master limb. It gets the placeholder master
            // name and four zero contacts, keeping its record the same length as a slave's.
            if (cLimb.Hinge != null)
            { 
                debug("not a master limb");

                debug("before LimbMasterName");
                formatter.Serialize(fs, FormatString(cLimb.Hinge.Limb_Master.Name));
                debug("after LimbMaster.Name " + cLimb.Hinge.Limb_Master.Name);

                debug("before cmRad");
                // Radians and Magnitude are unboxed as double by every loader, so they must be
                // written as doubles.
                formatter.Serialize(fs, cLimb.Hinge.Contact.Master.Radians);
                debug("after cmRad " + cLimb.Hinge.Contact.Master.Radians.ToString());

                debug("before cmMag ");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Master.Magnitude);
                debug("after cmMag " + cLimb.Hinge.Contact.Master.Magnitude.ToString());

                debug("before csRad");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Slave.Radians);
                debug("after csRad " + cLimb.Hinge.Contact.Slave.Radians.ToString());

                debug("before csMag");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Slave.Magnitude);
                debug("after csMag " + cLimb.Hinge.Contact.Slave.Magnitude.ToString());
  
            }
            else
            {
                debug("master limb");

                debug("before MasterHingeName ");
                debug("after MasterHingeName " + conMasterLimb_HingeName);

                debug("before MasterLimbName");
                formatter.Serialize(fs, FormatString(conMasterLimb_MasterLimb));
                debug("after MasterLimbName " + conMasterLimb_MasterLimb);

                debug("before cmRad");
                formatter.Serialize(fs, conMasterLimb_Contact_MasterRad);
                debug("after cmRad " + conMasterLimb_Contact_MasterRad.ToString());

                debug("before cmMag");
                formatter.Serialize(fs, conMasterLimb_Contact_MasterMag);
                debug("after cmMag " + conMasterLimb_Contact_MasterMag.ToString());

                debug("before csRad");
                formatter.Serialize(fs, conMasterLimb_Contact_SlaveRad);
                debug("after csRad " + conMasterLimb_Contact_SlaveRad.ToString());

                debug("before csMag");
                formatter.Serialize(fs, conMasterLimb_Contact_SlaveMag);
                debug("after csMag " + conMasterLimb_Contact_SlaveMag.ToString());

            }


            debug("before number of lists");
            // The count tells the loader how many image lists follow. A limb with no lists writes
            // 0 and nothing more before its slaves.
            formatter.Serialize(fs, cLimb.lstImages.Count);
            debug("after number of lists " + cLimb.lstImages.Count.ToString());

            for (int intCounter = 0; intCounter < cLimb.lstImages.Count; intCounter++)
            {
                classSprite_Limb.classSprite_Limb_Images cLimbImages = cLimb.lstImages[intCounter];

                debug("before image list name");
                formatter.Serialize(fs, cLimbImages.Name);
                debug("after images list name :" + cLimbImages.Name);

                debug("forEach image");

                // The bitmaps per list must match Load_SP6's rule: NumImagesPerQuadrant in
                // SaveToFile mode, otherwise one. With 32 images per quadrant, a SaveToFile limb
                // with two lists writes 64 bitmaps, while any other mode writes 2.
                switch(cLimb.cSprite.eRotatedLimbImage)
                {
                    case classSprite.enuRotatedLimbImage.SaveToFile:
                        for(int i = 0; i < cLimb.cSprite.NumImagesPerQuadrant; i++)
                        {
                            intDebugIndent = 2;

                            Bitmap bmpImage = cLimbImages.bmpImages[i];

                            debug("before bmp");

                            formatter.Serialize(fs, bmpImage);

                            debug("after bmp");
                        }
                        break;
                    default:
                        intDebugIndent = 2;

                        // Only the unrotated image at index 0 is stored. Load_SP6 either rebuilds
                        // the rotations from it or keeps just this one, depending on the mode.
                        Bitmap bmpUnrotated = cLimbImages.bmpImages[0];

                        debug("before bmp");

                        formatter.Serialize(fs, bmpUnrotated);

                        debug("after bmp");
                        break;
                }
            }

            debug("forEach slave");

            // Recursing in slave order puts masters before slaves in the file, which the loaders
            // rely on when they look up a slave's master by name.
            for (int intCounter = 0; intCounter < cLimb.lstHinge_Slaves.Count; intCounter++)
            {
                classSprite_Limb cSlave = cLimb.lstHinge_Slaves[intCounter].Limb_Slave;
                Save_LimbRecursion(ref cSlave, ref fs);
            }
            intDebugIndent = 1;
            debug("exit recursion :" + cLimb.Name);

        }

        //-----------------------------------------[ COSTUME INFO TN SPRITE / SAVE/LOAD ]-------------------------------
        public void Save_CostumeInfo(ref classSprite_CostumeInfo cCostumeInfo, string strFilename)
        {
            // As in Save, everything from the file name's first '.' is replaced, this time by
            // ".cst".
            int index = strFilename.IndexOf('.', strFilename.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) + 1);
            if (index > 0)
            {
                strFilename = strFilename.Substring(0, index);
            }
            strFilename += conCostumeInfoFileExtension;

            // A costume file holds the owning sprite's name, the costume's name, and then limb
            // records from the costume's master down. No limb count is written, because
            // Load_CostumeInfo reads records until the end of the stream.
            debugClear();
            eDebugOutput = enuDebugOutput.none;

            try
            {
                fs = new FileStream(strFilename, FileMode.Create);

                fs.Position = 0;

                debug("before sprite name");
                // Load_CostumeInfo compares this name, ignoring case, with the sprite it is
                // loading into, and refuses the file on a mismatch.
                formatter.Serialize(fs, FormatString(cCostumeInfo.SpriteName));
                debug("after sprite name " + cCostumeInfo.Name);

                debug("before sprite name");
                formatter.Serialize(fs, FormatString(cCostumeInfo.Name));
                debug("after sprite name " + cCostumeInfo.Name);


                debug("entering Recursion ");
                // Load_CostumeInfo reads NumImagesPerQuadrant bitmaps per list, so the costume
                // limbs are written through the recursion that writes that many, depth first,
                // masters before slaves.
                Save_CostumeInfo_Recursion(ref cCostumeInfo.cLimb_Master, ref fs);

                intDebugIndent = 0;
                debug("AFter Animation Loop");


            }
            catch (Exception ex)
            {
                // As in Save, a failure is reported only when ShowErrorMessages is set, and the
                // partly written .cst file remains.
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("Error saving File(" + strFilename + "):" + ex.Message, "Error");
            }

            strDebugFilename = "rtfSave";
            eDebugOutput = enuDebugOutput.none;
            debugSave();

            if (fs != null)
                fs.Close();
        }
        /// <summary>
        /// This mirrors Save_LimbRecursion but always writes NumImagesPerQuadrant bitmaps per list,
        /// whatever the rotation mode, for its slaves too.
        /// </summary>
        void Save_CostumeInfo_Recursion(ref classSprite_Limb cLimb, ref FileStream fs)
        {
            // Each record has the same shape as one from Save_LimbRecursion, so the costume loader
            // reads the name, master name, four contacts and list count in that order.
            intDebugIndent = 1;

            debug("Begin Recursion");

            debug("before cLimb.Name");

            formatter.Serialize(fs, cLimb.Name);
            debug("after cLimb.Name " + cLimb.Name);

            // The master limb, recognised by having no hinge, gets the placeholder master name and
            // zero contacts.
            if (cLimb.Hinge != null)
            {
                debug("not a master limb");

                debug("before LimbMasterName");
                formatter.Serialize(fs, FormatString(cLimb.Hinge.Limb_Master.Name));
                debug("after LimbMaster.Name " + cLimb.Hinge.Limb_Master.Name);

                debug("before cmRad");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Master.Radians);
                debug("after cmRad " + cLimb.Hinge.Contact.Master.Radians.ToString());

                debug("before cmMag ");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Master.Magnitude);
                debug("after cmMag " + cLimb.Hinge.Contact.Master.Magnitude.ToString());

                debug("before csRad");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Slave.Radians);
                debug("after csRad " + cLimb.Hinge.Contact.Slave.Radians.ToString());

                debug("before csMag");
                formatter.Serialize(fs, cLimb.Hinge.Contact.Slave.Magnitude);
                debug("after csMag " + cLimb.Hinge.Contact.Slave.Magnitude.ToString());

            }
            else
            {
                debug("master limb");

                debug("before MasterHingeName ");
                debug("after MasterHingeName " + conMasterLimb_HingeName);

                debug("before MasterLimbName");
                formatter.Serialize(fs, FormatString(conMasterLimb_MasterLimb));
                debug("after MasterLimbName " + conMasterLimb_MasterLimb);

                debug("before cmRad");
                formatter.Serialize(fs, conMasterLimb_Contact_MasterRad);
                debug("after cmRad " + conMasterLimb_Contact_MasterRad.ToString());

                debug("before cmMag");
                formatter.Serialize(fs, conMasterLimb_Contact_MasterMag);
                debug("after cmMag " + conMasterLimb_Contact_MasterMag.ToString());

                debug("before csRad");
                formatter.Serialize(fs, conMasterLimb_Contact_SlaveRad);
                debug("after csRad " + conMasterLimb_Contact_SlaveRad.ToString());

                debug("before csMag");
                formatter.Serialize(fs, conMasterLimb_Contact_SlaveMag);
                debug("after csMag " + conMasterLimb_Contact_SlaveMag.ToString());

            }


            debug("before number of lists");
            formatter.Serialize(fs, cLimb.lstImages.Count);
            debug("after number of lists " + cLimb.lstImages.Count.ToString());

            for (int intCounter = 0; intCounter < cLimb.lstImages.Count; intCounter++)
            {
                classSprite_Limb.classSprite_Limb_Images cLimbImages = cLimb.lstImages[intCounter];

                debug("before image list name");
                formatter.Serialize(fs, cLimbImages.Name);
                debug("after images list name :" + cLimbImages.Name);

                debug("forEach image");
                // With 32 images per quadrant, a limb with three lists writes 96 bitmaps here
                // whatever the rotation mode, which is the count Load_CostumeInfo expects.
                for (int i = 0; i < cLimb.cSprite.NumImagesPerQuadrant; i++)
                {
                    intDebugIndent = 2;

                    // GetImage makes the rotations that are not kept in generate-on-request mode.
                    Bitmap bmpImage = cLimb.GetImage(i, intCounter);

                    debug("before bmp");

                    formatter.Serialize(fs, bmpImage);

                    debug("after bmp");
                }
            }

            debug("forEach slave");

            // Slaves follow their master, as in Save_LimbRecursion, so the file order is depth
            // first.
            for (int intCounter = 0; intCounter < cLimb.lstHinge_Slaves.Count; intCounter++)
            {
                classSprite_Limb cSlave = cLimb.lstHinge_Slaves[intCounter].Limb_Slave;
                Save_CostumeInfo_Recursion(ref cSlave, ref fs);
            }
            intDebugIndent = 1;
            debug("exit recursion :" + cLimb.Name);

        }

        //-------------------------------------[DEBUG STUFF]---------------------------------
        enuDebugOutput eDebugOutput
        {
            get
            {
                return _eDebugOutput;
            }
            set
            {
                _eDebugOutput = value;
            }
        }
        /// <summary>
        /// Only rtf mode writes anything. It replaces the .rtf file, writes the same text as plain
        /// .txt beside it, and echoes the text to the debug output. Every other mode leaves the
        /// disk untouched.
        /// </summary>
        void debugSave()
        {
            switch (eDebugOutput)
            {
                case enuDebugOutput.rtf:
                    // The files go under strDebugPath, with strDebugFilename as the base name. The
                    // existing .rtf file is deleted first so SaveFile writes a fresh one.
                    string strFilePath = strDebugPath + strDebugFilename + ".rtf";
                    if (File.Exists(strFilePath))
                        File.Delete(strFilePath);

                    rtxDebug.SaveFile(strFilePath, RichTextBoxStreamType.RichText);
                    File.WriteAllText(strDebugPath + strDebugFilename + ".txt", rtxDebug.Text);
                    System.Diagnostics.Debug.Print(rtxDebug.Text);
                    break;

                default:
                    break;
            }
        }
        void debugClear()
        {
            // Clears the collected rtf text so each save or load starts a fresh log.
            rtxDebug.Text = "";
        }
        /// <summary>
        /// Writes one message according to eDebugOutput. The output and rtf modes read fs.Position,
        /// so they need the shared fs field to hold an open stream. txt mode appends without a
        /// newline, so its messages run together in the file.
        /// </summary>
        void debug(string strMessage)
        {
            switch (eDebugOutput)
            {
                case enuDebugOutput.output:
                    System.Diagnostics.Debug.Print(strMessage + " (" + fs.Position.ToString() + ")");
                    break;
                case enuDebugOutput.txt:
                    File.AppendAllText(strDebugPath + strDebugFilename + ".txt", strMessage);
                    break;
                case enuDebugOutput.rtf:
                    rtxDebug.Multiline = true;
                    // PadRight pads "\n\r" with tabs up to intDebugIndent characters. Indents 0 to
                    // 2 therefore add no tab, and indent 3 adds one, giving "\n\r\t" before the
                    // position and message.
                    rtxDebug.Text += "\n\r".PadRight(intDebugIndent, '\t') + fs.Position.ToString() + ":" + strMessage;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps any sprite extension to the text sprite side file, so "hero.sp6" or "hero.SP6"
        /// becomes "hero.spT". Only the file's own extension is replaced.
        /// </summary>
        string TextSpriteFilename(string SpriteFilename)
        {
            // Path.ChangeExtension replaces only the last extension, and appends one to a name
            // that has none, so "hero" also becomes "hero.spT".
            return Path.ChangeExtension(SpriteFilename, conTextSpriteFileExtension);
        }
        /// <summary>
        /// Reads the side file in the order TextSpriteInfo_Save writes it: font family name, the
        /// bold, underline, italic and strikeout flags, the float size, then the foreground and
        /// transparent colours as three ints each. When no side file exists, it returns a new
        /// classTextSpriteInfo as constructed. Valid is set true only after a full read. A read
        /// error is not caught here: the finally closes the stream and the exception goes to the
        /// calling loader's outer catch, which skips the rest of the sprite file.
        /// </summary>
        classTextSpriteInfo TextSpriteInfo_Load(string filename)
        {
            string SpritefileName = TextSpriteFilename(filename);

            if (File.Exists(SpritefileName))
            {
                classTextSpriteInfo cTextSpriteInfo;
                // A local stream, separate from the shared fs field, so the main sprite file being
                // loaded keeps its position.
                FileStream fs = new FileStream(SpritefileName, FileMode.Open);
                try
                {
                    fs.Position = 0;

                    cTextSpriteInfo = new classTextSpriteInfo();
                    // Trim removes surrounding spaces from the stored family name before the font
                    // is created.
                    string fontName = ((string)formatter.Deserialize(fs)).Trim();
                    bool bold = (bool)formatter.Deserialize(fs);
                    bool underline = (bool)formatter.Deserialize(fs);
                    bool italic = (bool)formatter.Deserialize(fs);
                    bool strikeout = (bool)formatter.Deserialize(fs);
                    // Font.Size is a float, so the size was boxed as a float and must be unboxed
                    // as one; the binder permits float for this value.
                    float fontSize = (float)formatter.Deserialize(fs);

                    // The four flags are combined into one FontStyle. For example, bold and italic
                    // true with the others false give Bold | Italic.
                    FontStyle fontStyle = FontStyle.Regular;
                    if (bold) fontStyle |= FontStyle.Bold; 
                    if (underline) fontStyle |= FontStyle.Underline;
                    if (italic) fontStyle |= FontStyle.Italic;
                    if (strikeout) fontStyle |= FontStyle.Strikeout;

                    cTextSpriteInfo.fnt = new Font(fontName, fontSize, fontStyle);
                    cTextSpriteInfo.Color_Fore = Color_Read(ref fs);
                    cTextSpriteInfo.Color_Transparent = Color_Read(ref fs);
                }
                finally
                {
                    fs.Close();
                }

                cTextSpriteInfo.Valid = true;
                return cTextSpriteInfo;
            }
            else
                return new classTextSpriteInfo();
        }
        /// <summary>
        /// Writes a text sprite's font and colours to the .spT file named after filename. It reads
        /// fnt without a null check, so a text sprite needs a font before it is saved.
        /// </summary>
        void TextSpriteInfo_Save(ref classTextSpriteInfo cTextSpriteInfo, string filename)
        {
            string SpritefileName = TextSpriteFilename(filename);

            FileStream fs = new FileStream(SpritefileName, FileMode.Create);
            fs.Position = 0;

            // Only the family name is stored. The loader rebuilds the font from it with the stored
            // size and style flags.
            formatter.Serialize(fs, cTextSpriteInfo.fnt.FontFamily.Name);
            formatter.Serialize(fs, cTextSpriteInfo.fnt.Bold);
            formatter.Serialize(fs, cTextSpriteInfo.fnt.Underline);
            formatter.Serialize(fs, cTextSpriteInfo.fnt.Italic);
            formatter.Serialize(fs, cTextSpriteInfo.fnt.Strikeout);
            formatter.Serialize(fs, cTextSpriteInfo.fnt.Size);

            Color_Write(ref fs, cTextSpriteInfo.Color_Fore);
            Color_Write(ref fs, cTextSpriteInfo.Color_Transparent);

            fs.Close();
        }
        /// <summary>
        /// Reads three boxed ints as red, green and blue. Color.FromArgb with three arguments makes
        /// the colour opaque, so alpha never survives a round trip. Values outside 0 to 255 make
        /// FromArgb throw ArgumentException.
        /// </summary>
        private Color Color_Read(ref FileStream fs)
        {
            int iR = (int)formatter.Deserialize(fs);
            int iG = (int)formatter.Deserialize(fs);
            int iB = (int)formatter.Deserialize(fs);

            return Color.FromArgb(iR, iG, iB);
        }
        /// <summary>
        /// The channels are widened to int before boxing because Color_Read unboxes ints; boxing
        /// the bytes directly would make that unbox throw.
        /// </summary>
        private void Color_Write(ref FileStream fs, Color clr)
        {
            formatter.Serialize(fs, (int)clr.R);
            formatter.Serialize(fs, (int)clr.G);
            formatter.Serialize(fs, (int)clr.B);


        }

        //-------------------------------------------------[LOAD]---------------------------------------------------------

        //use this to avoid recoding this currently spaghetti routine
        public classSprite Load(string filename)
        { 
            // Chooses the reader from the upper-cased extension: .sp3 to .sp6 go to their own
            // loader. Any other or missing extension returns null without a message, unlike the
            // loaders, which report a missing file.
            enuFileExtensionsSupported eVersion = GetSpriteVersionByFilename(filename);

            switch (eVersion)
            {
                case enuFileExtensionsSupported.SP3:
                    return Load_SP3(filename);

                case enuFileExtensionsSupported.SP4:
                    return Load_SP4(filename);

                case enuFileExtensionsSupported.SP5:
                    return Load_SP5(filename);

                case enuFileExtensionsSupported.SP6:
                    return Load_SP6(filename);
            }

            return null;
        }


        /// <summary>
        /// Reads the oldest layout. The header has no rotation mode, every image list holds
        /// NumImagesPerQuadrant bitmaps, each frame starts with a top-left point, and each
        /// limb-data record holds angle, contact-magnitude factor, a draw-centre point and the
        /// image-list name, with no override flag. Errors before the animations are shown in a
        /// message box when enabled; an error inside one animation ends only that animation. The
        /// sprite built so far is returned either way, and null when the file is missing or the
        /// failure comes before the sprite is created.
        /// </summary>
        public classSprite Load_SP3(string filename)
        {
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite cSprite = null;

            if (File.Exists(filename))
            {
                try
                {
                    // The shared fs field holds this stream so debug can report positions and the
                    // end of the method can close it.
                    fs = new FileStream(filename, FileMode.Open);
                    fs.Position = 0; //seek the start
                    intDebugIndent = 0;

                    debug("startLoad_G3");

                    //read in name
                    string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("before spriteName " + strSpriteName.ToString());

                    //create new sprite
                    cSprite = new classSprite(strSpriteName);

                    // The .spT side file is read beside the sprite file through its own stream, so
                    // this stream's position is unaffected.
                    cSprite.textSpriteInfo = TextSpriteInfo_Load(filename);

                    //delete "New Animation"
                    cSprite.Animation_Delete("New Animation");

                    //read in Number of Images
                    cSprite.NumImagesPerQuadrant = (int)formatter.Deserialize(fs);
                    debug("after intNUmImages " + cSprite.NumImagesPerQuadrant.ToString());

                    cSprite.UseRamCache = (bool)formatter.Deserialize(fs);
                    debug("after bool Use RAM Cache");

                    // numLimbs is the number of limb records that follow, including the master's
                    // record, as written by the saver's depth-first walk.
                    int numLimbs = (int)formatter.Deserialize(fs);
                    debug("after intNumberLimibs " + numLimbs.ToString());
                    debug("forEach Limb");

                    for (int intLimbCounter = 0; intLimbCounter < numLimbs; intLimbCounter++)
                    {
                        intDebugIndent = 1;

                        classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();

                        // LimbName is read without Trim, while the master name below is trimmed.
                        cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                        debug("after limbName " + cLoadInfo.LimbName);

                        cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                        // A master name that contains "MasterLimb" after other text is cut to
                        // start there, so "Hero_MasterLimb" becomes "MasterLimb". A name that
                        // already starts with it is left alone. The result is the name the master
                        // search below uses.
                        if (cLoadInfo.MasterLimbName.Contains("MasterLimb"))
                        {
                            int intMasterLimbPos = cLoadInfo.MasterLimbName.IndexOf("MasterLimb");
                            if (intMasterLimbPos > 0)
                                cLoadInfo.MasterLimbName = cLoadInfo.MasterLimbName.Substring(intMasterLimbPos);
                        }
                        debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                        double bitMasterRad = (double)formatter.Deserialize(fs);
                        debug("after MasterRad " + bitMasterRad.ToString());

                        double bitMasterMag = (double)formatter.Deserialize(fs);
                        debug("after MasterMag " + bitMasterRad.ToString());

                        // Both contact coordinates wait in cLoadInfo until the hinge is built,
                        // which happens only while the first image list is read.
                        cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                        double bitSlaveRad = (double)formatter.Deserialize(fs);
                        debug("after SlaveRad " + bitSlaveRad.ToString());

                        double bitSlaveMag = (double)formatter.Deserialize(fs);
                        debug("after SlaveMag " + bitSlaveMag.ToString());

                        cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                        int intNumImageLists = (int)formatter.Deserialize(fs);
                        debug("after number of lists:" + intNumImageLists.ToString());

                        //read in the images
                        classSprite_Limb cLimb = null;

                        // A record whose own name contains "MasterLimb" is not made into a limb,
                        // but its image lists and bitmaps are still read so the stream stays
                        // aligned. Every other record creates a limb and clears its image lists,
                        // so only the lists read from the file remain.
                        if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                        {
                            
                            cLimb = classSprite_Limb.New(cLoadInfo.LimbName, ref cSprite, null);
                            cLimb.lstImages.Clear();
                            
                        }

                        for (int intImageCounter = 0; intImageCounter < intNumImageLists; intImageCounter++)
                        {

                            classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                            cLimbImages.Name = (string)formatter.Deserialize(fs);

                            
                            if (cLimb != null)
                            {
                                if (cLimb.lstImages != null)
                                {
                                    cLimb.lstImages.Add(cLimbImages);

                                    object cObj = cLimbImages;
                                    // Each list is also inserted into the limb's tree under its
                                    // name, alongside its position in lstImages.
                                    cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);
                                }
                            }
                            
                            debug("after Image list name:" + cLimbImages.Name);


                            debug("forEach Bitmap");
                            
                            // SP3 stores exactly NumImagesPerQuadrant bitmaps per list; there is
                            // no rotation mode in this layout to change that.
                            for (int intBitMapCounter = 0; intBitMapCounter < cSprite.NumImagesPerQuadrant; intBitMapCounter++)
                            {
                                intDebugIndent = 2;

                                Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                                debug("after Bmp ");

                                cLoadInfo.lstBmp.Add(bmp);
                            }
                            
                            
                            //create a bigger array and import delegating the spot in the array that had previously been in the list.
                            if (cLimb != null)
                            {
                                //create an array that will hold bitmaps for all 4 images.
                                cLimb.lstImages[intImageCounter].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];

                                // The array holds four quadrants, but only the first
                                // NumImagesPerQuadrant slots come from the file. With 32 per
                                // quadrant, the array has 128 slots: 0 to 31 are filled here and
                                // 32 to 127 are left null.
                                for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                    cLimb.lstImages[intImageCounter].bmpImages[i] = cLoadInfo.lstBmp[i];


                                // Emptying the scratch list makes the next list's bitmaps start at
                                // index 0, which the copy loop above relies on.
                                cLoadInfo.lstBmp.Clear();
                            }

                            // The hinge is built once per limb, while its first image list is
                            // read, so a limb with zero image lists gets no hinge and is not added
                            // as a slave. The master is found by name in the default costume's
                            // tree. It must already be there, which holds because masters are
                            // written before their slaves.
                            if (intImageCounter == 0)
                            {
                                if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                                {
                                    //06_18_2018  bugfix: new way of storing slaves in a list of hinges
                                    classSprite_Limb cMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLoadInfo.MasterLimbName);
                                    cLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cLimb, ref cMaster);

                                    // Slave_Add links the new limb under its master, the direction
                                    // the save recursion later walks.
                                    cMaster.Slave_Add(ref cLimb);            

                                    // The contacts read from the file replace whatever the hinge
                                    // constructor set.
                                    cLimb.Hinge.Contact.Master = cLoadInfo.cRad_ContactMaster;
                                    cLimb.Hinge.Contact.Slave = cLoadInfo.cRad_ContactSlave;

                                }
                            }


                        }
                    }
                    intDebugIndent = 0;

                    eDebugOutput = enuDebugOutput.none;

                    //read in named animations
                    int numAnimations = (int)formatter.Deserialize(fs);
                    debug("after numAnimations " + numAnimations.ToString());

                    debug("forEAch Animation");
                    // A new tree replaces the sprite's animation tree, and the loop fills it by
                    // name in step with lstAnimations.
                    cSprite.cBT_Animations = new classBinTree();
                    for (int intAnimationCounter = 0; intAnimationCounter < numAnimations; intAnimationCounter++)
                    {
                        intDebugIndent = 1;

                        classAnimation cAnimation = new classAnimation(ref cSprite);

                        debug("-------------------------start animation [" + intAnimationCounter.ToString() + "]" + cAnimation.Name + "--------------------");
                        
                        // The animation joins lstAnimations before its name is read, so it stays
                        // in the sprite even if the rest of it fails.
                        cSprite.lstAnimations.Add(cAnimation);

                        cAnimation.Name = ((string)formatter.Deserialize(fs)).Trim();
                        debug("after animation Name " + cAnimation.Name);
                        intDebugIndent = 1;

                        // This inner try ends only the current animation on error. The partly read
                        // animation is still inserted into the tree, and the outer loop reads the
                        // next animation from wherever the stream stopped.
                        try
                        {
                            int numFrames = (int)formatter.Deserialize(fs);
                            debug("after numFrames " + numFrames.ToString());

                            debug("forEach Frame");
                            for (int intFrameCounter = 0; intFrameCounter < numFrames; intFrameCounter++)
                            {
                                debug("--------------------------------Framecounter:(" + intFrameCounter.ToString() + ")-----------------------------");

                                intDebugIndent = 2;

                                classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

                                cAnimation.lstFrames.Add(cFrame);

                                cFrame.Animation = cAnimation;

                                // SP3 frames begin with the frame's top-left point as two ints;
                                // the SP4 to SP6 readers have no such fields.
                                cFrame.ptTL.X = (int)formatter.Deserialize(fs);
                                debug("after FramePtTL.x " + cFrame.ptTL.X.ToString());
                                cFrame.ptTL.Y = (int)formatter.Deserialize(fs);
                                debug("after FramePtTL.y " + cFrame.ptTL.Y.ToString());

                                cFrame.Vertical_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Vertical mirror:" + cFrame.Vertical_Mirror.ToString());
                                cFrame.Horizontal_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Horizontal mirror:" + cFrame.Horizontal_Mirror.ToString());

                                string bitLimbDrawRelativeTo = (string)formatter.Deserialize(fs);


                                // The stored name becomes an index into the rebuilt lstLimbs
                                // again. An unknown name, or the saver's "null", gives -1.
                                cFrame.Limb_DrawRelativeTo = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf((classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(bitLimbDrawRelativeTo));
                                debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                                int intDrawSequenceIndex = 0;



                                // The draw sequence comes first, as a count followed by names.
                                // Each name becomes an index into lstLimbs, so "-do-not-draw-" or
                                // any unknown name becomes -1, the cLimb_DoNotDraw value.
                                int intNumlimbDraws = (int)formatter.Deserialize(fs);
                                debug("after NumInDrawSequence " + intNumlimbDraws.ToString());


                                //limbs in draw sequence are stored as integer indexes into the compiled list of limbs in costuminfo

                                debug("forEAch LimbInDrawSequence");
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {

                                    intDebugIndent = 2;
                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                    debug("after DrawSequence LimbName " + strLimbName);
                                    debug("-----------------------------Limb[" + intLimbCounter.ToString() + "]" + strLimbName + "-------------------");
                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    int intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
                                    cFrame.lstDrawSequence.Add(intLimbIndex);

                                    if (cLimb == null)
                                        intDrawSequenceIndex = cFrame.lstDrawSequence.Count;

                                }


                                debug("----------------------------------forEach LimbToDraw");
                                // The same count drives the limb-data records, which is why the
                                // writer must produce exactly one record per draw-sequence entry.
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {
                                    intDebugIndent = 3;

                                   
                                    classAnimation_Frame_LimbData cFrameData = new classAnimation_Frame_LimbData(ref cFrame);
                                    cFrame.lstData.Add(cFrameData);

                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();

                                    debug("-------------------LImbCounter(" + intLimbCounter.ToString() + ")" + strLimbName + "--------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);

                                    // A limb name that is not found falls back to the master
                                    // limb's index, so the record still points at a real limb.
                                    if (cFrameData.intLimbIndex < 0)
                                    {
                                        cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cSprite.cCostumeInfo_Default.cLimb_Master);
                                        debug("after Limbname : Null");
                                    }
                                    else
                                        debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex].Name);

                                    cFrameData.Angle = (double)formatter.Deserialize(fs);
                                    debug("after Angle " + cFrameData.Angle.ToString());

                                    double bitSCMag = (double)formatter.Deserialize(fs);

                                    cFrameData.SlaveContactMagnitude_Factor = bitSCMag;
                                    debug("after SCMag_Factor " + cFrameData.SlaveContactMagnitude_Factor.ToString());

                                    // SP3 limb-data records also carry a draw-centre point, stored
                                    // as two ints and assigned once both are read.
                                    int bitPTDC_X = (int)formatter.Deserialize(fs);
                                    debug("after ptDrawCenter.x " + cFrameData.ptDrawCenter.X.ToString());
                                    int bitPTDC_Y = (int)formatter.Deserialize(fs);
                                    debug("after ptDrawCenter.y " + cFrameData.ptDrawCenter.Y.ToString());

                                    cFrameData.ptDrawCenter = new Point(bitPTDC_X, bitPTDC_Y);

                                    debug("before LimbDrawList_Name");
                                    cFrameData.ImageList_Name = (string)formatter.Deserialize(fs);
                                    debug("after LimbImageDrawList_Name " + cFrameData.ImageList_Name);

                                }
     


                            }
                            debug("End animation : " + cAnimation.Name);

                        }
                        catch (Exception ex)
                        {
                            debug("err: " + ex);

                            strDebugFilename = "rtf_Load";
                            eDebugOutput = enuDebugOutput.none;
                            debugSave();

                        }
                        
                        

                        // Insertion comes after the try, so even an animation that failed part way
                        // is registered under its name.
                        object cObjA = cAnimation;
                        cSprite.cBT_Animations.Insert(ref cObjA, cAnimation.Name);


                    }
                  

                    eDebugOutput = enuDebugOutput.none;
                    intDebugIndent = 0;
                    debug("end of load_g3");

                }
                catch (Exception ex)
                {
                    // Errors outside the animations, such as a bad limb record, an unboxing
                    // mismatch, a type the binder rejects or a missing master, end the load here.
                    if (classSprite.ShowErrorMessages) MessageBox.Show("Error loading file(" + filename + "):" + ex.Message, "Error");
                }


                // Whether or not an error occurred, the stream is closed, and whatever sprite was
                // built is sorted and returned.
                if (fs != null)
                    fs.Close();

                // AlphabetizeAnimations runs on the finished list, so the final order does not
                // follow the file.
                if (cSprite != null)
                    cSprite.AlphabetizeAnimations();

                debugSave();
                return cSprite;
            }
            else
            {
                // A missing file is reported only when messages are enabled; the caller just sees
                // null.
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("file \"" + filename + "\" not found.");
                return null;
            }

        }
        /// <summary>
        /// Reads the current .sp6 layout that Save writes. Compared with SP5, the header adds a
        /// rotation-mode byte after the RAM-cache flag, each image list holds NumImagesPerQuadrant
        /// bitmaps or one depending on that mode, and each limb-data record adds an opacity byte
        /// and a colour filter. Error handling and the returned value work as in Load_SP3.
        /// </summary>
        public classSprite Load_SP6(string filename)
        {
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite cSprite = null;

            if (File.Exists(filename))
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open);
                    fs.Position = 0; //seek the start
                    intDebugIndent = 0;

                    debug("startLoad_G3");

                    //read in name
                    string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("before spriteName " + strSpriteName.ToString());

                    //create new sprite
                    cSprite = new classSprite(strSpriteName);

                    cSprite.textSpriteInfo = TextSpriteInfo_Load(filename);

                    //delete "New Animation"
                    cSprite.Animation_Delete("New Animation");

                    //read in Number of Images
                    cSprite.NumImagesPerQuadrant = (int)formatter.Deserialize(fs);
                    debug("after intNUmImages " + cSprite.NumImagesPerQuadrant.ToString());

                    cSprite.UseRamCache = (bool)formatter.Deserialize(fs);
                    debug("after bool Use RAM Cache");

                    //read in how to handle reading the images below
                    cSprite.eRotatedLimbImage = (classSprite.enuRotatedLimbImage)(byte)formatter.Deserialize(fs);
                    // The mode must be read before the limbs because it decides how many bitmaps
                    // each image list holds. It was written as a byte, so it is unboxed as a byte
                    // before the enum cast.
                    debug("after enuRotatedLimbImage");

                    int numLimbs = (int)formatter.Deserialize(fs);
                    debug("after intNumberLimibs " + numLimbs.ToString());
                    debug("forEach Limb");


                    for (int intLimbCounter = 0; intLimbCounter < numLimbs; intLimbCounter++)
                    {
                        intDebugIndent = 1;

                        classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();

                        cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                        debug("after limbName " + cLoadInfo.LimbName);

                        // As in the other readers, a master name with text before "MasterLimb" is
                        // cut so that it starts at "MasterLimb".
                        cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                        if (cLoadInfo.MasterLimbName.Contains("MasterLimb"))
                        {
                            int intMasterLimbPos = cLoadInfo.MasterLimbName.IndexOf("MasterLimb");
                            if (intMasterLimbPos > 0)
                                cLoadInfo.MasterLimbName = cLoadInfo.MasterLimbName.Substring(intMasterLimbPos);
                        }
                        debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                        double bitMasterRad = (double)formatter.Deserialize(fs);
                        debug("after MasterRad " + bitMasterRad.ToString());

                        double bitMasterMag = (double)formatter.Deserialize(fs);
                        debug("after MasterMag " + bitMasterRad.ToString());

                        cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                        double bitSlaveRad = (double)formatter.Deserialize(fs);
                        debug("after SlaveRad " + bitSlaveRad.ToString());

                        double bitSlaveMag = (double)formatter.Deserialize(fs);
                        debug("after SlaveMag " + bitSlaveMag.ToString());

                        cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                        int intNumImageLists = (int)formatter.Deserialize(fs);
                        debug("after number of lists:" + intNumImageLists.ToString());

                        //read in the images
                        classSprite_Limb cLimb = null;

                        // Master-named records are read through for their bitmaps but create no
                        // limb; every other record creates one with an empty image list.
                        if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                        {

                            cLimb = classSprite_Limb.New(cLoadInfo.LimbName, ref cSprite, null);
                            cLimb.lstImages.Clear();

                        }

                        for (int intImageCounter = 0; intImageCounter < intNumImageLists; intImageCounter++)
                        {

                            classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                            cLimbImages.Name = (string)formatter.Deserialize(fs);

                            if (cLimb != null)
                            {
                                if (cLimb.lstImages != null)
                                {
                                    cLimb.lstImages.Add(cLimbImages);

                                    object cObj = cLimbImages;
                                    cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);
                                }
                            }
                            
                            debug("after Image list name:" + cLimbImages.Name);
                            
                            

                            debug("forEach Bitmap");


                            // SaveToFile files carry NumImagesPerQuadrant bitmaps per list; every
                            // other mode carries one, the unrotated image, matching
                            // Save_LimbRecursion. With 32 per quadrant and two lists, that is 64
                            // bitmaps against 2.
                            for (int intBitMapCounter = 0; intBitMapCounter < ((cSprite.eRotatedLimbImage == classSprite.enuRotatedLimbImage.SaveToFile) ? cSprite.NumImagesPerQuadrant : 1); intBitMapCounter++)
                            {
                                intDebugIndent = 2;

                                Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                                debug("after Bmp ");

                                cLoadInfo.lstBmp.Add(bmp);
                            }

                            if (cLimb != null)
                            {

                                // A four-quadrant array, filled below according to the rotation
                                // mode.
                                cLimb.lstImages[intImageCounter].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];

                                switch (cSprite.eRotatedLimbImage)
                                {
                                    // SaveToFile copies the stored images into the first
                                    // quadrant's slots and leaves the rest null.
                                    case classSprite.enuRotatedLimbImage.SaveToFile:
                                        for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                            cLimb.lstImages[intImageCounter].bmpImages[i] = cLoadInfo.lstBmp[i];

                                        break;
                                    // GenerateAtLoadTime keeps the stored image in slot 0 and
                                    // builds slots 1 to 31 by rotating it in steps of 360/128 =
                                    // 2.8125 degrees, so slot 1 is turned 2.8125 degrees and slot
                                    // 31 is turned 87.1875. The count comes from
                                    // conNumImagesPerQuadrant, not the sprite's own setting, so
                                    // the array must have at least 32 slots, which needs
                                    // NumImagesPerQuadrant of 8 or more.
                                    case classSprite.enuRotatedLimbImage.GenerateAtLoadTime:

                                        cLimb.lstImages[intImageCounter].bmpImages[0] = cLoadInfo.lstBmp[0];
                                        float sngAngleStep_Degrees = 360.0f / 128.0f;

                                        for (float i = 1; i < conNumImagesPerQuadrant; i++)
                                            cLimb.lstImages[intImageCounter].bmpImages[(int)i] = classGraphics.Rotate(cLimb.lstImages[intImageCounter].bmpImages[0], sngAngleStep_Degrees * i);
                                        break;
                                    // GenerateOnRequest keeps only the stored image in slot 0 and
                                    // leaves every other slot null here.
                                    case classSprite.enuRotatedLimbImage.GenerateOnRequest:

                                        cLimb.lstImages[intImageCounter].bmpImages[0] = cLoadInfo.lstBmp[0];
                                        break;
                                    // Any other mode value from the file reaches this branch. One
                                    // bitmap was read for the list, the array stays empty, and the
                                    // scratch list is then cleared.
                                    default:
                                        MessageBox.Show("this should not happen");
                                        break;
                                }
                                //clear cLoadInfo
                                cLoadInfo.lstBmp.Clear();
                                
                            }

                            // Hinge building follows the same rule as Load_SP3: once per limb,
                            // during its first image list, with the master found by name.
                            if (intImageCounter == 0)
                            {
                                if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                                {

                                    classSprite_Limb cMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLoadInfo.MasterLimbName);
                                    cLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cLimb, ref cMaster);

                                    cMaster.Slave_Add(ref cLimb);

                                    cLimb.Hinge.Contact.Master = cLoadInfo.cRad_ContactMaster;
                                    cLimb.Hinge.Contact.Slave = cLoadInfo.cRad_ContactSlave;

                                }
                            }


                        }
                    }
                    intDebugIndent = 0;

                    eDebugOutput = enuDebugOutput.none;

                    //read in named animations
                    int numAnimations = (int)formatter.Deserialize(fs);
                    debug("after numAnimations " + numAnimations.ToString());

                    debug("forEAch Animation");
                    // A fresh animation tree is filled by name while lstAnimations receives the
                    // same animations in file order.
                    cSprite.cBT_Animations = new classBinTree();
                    for (int intAnimationCounter = 0; intAnimationCounter < numAnimations; intAnimationCounter++)
                    {
                        intDebugIndent = 1;

                        classAnimation cAnimation = new classAnimation(ref cSprite);

                        debug("-------------------------start animation [" + intAnimationCounter.ToString() + "]" + cAnimation.Name + "--------------------");

                        cSprite.lstAnimations.Add(cAnimation);

                        cAnimation.Name = ((string)formatter.Deserialize(fs)).Trim();
                        debug("after animation Name " + cAnimation.Name);
                        intDebugIndent = 1;

                        // An error inside one animation is caught here, so the sprite keeps the
                        // frames read so far.
                        try
                        {
                            int numFrames = (int)formatter.Deserialize(fs);
                            debug("after numFrames " + numFrames.ToString());

                            debug("forEach Frame");
                            for (int intFrameCounter = 0; intFrameCounter < numFrames; intFrameCounter++)
                            {
                                debug("--------------------------------Framecounter:(" + intFrameCounter.ToString() + ")-----------------------------");

                                intDebugIndent = 2;

                                classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

                                cAnimation.lstFrames.Add(cFrame);

                                cFrame.Animation = cAnimation;

                                // SP4 to SP6 frames begin directly with the mirror flags; there is
                                // no top-left point.
                                cFrame.Vertical_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Vertical mirror:" + cFrame.Vertical_Mirror.ToString());
                                cFrame.Horizontal_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Horizontal mirror:" + cFrame.Horizontal_Mirror.ToString());

                                // The relative-to name is turned back into an index; the saver's
                                // "null" normally gives -1.
                                string bitLimbDrawRelativeTo = (string)formatter.Deserialize(fs);
                                cFrame.Limb_DrawRelativeTo = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf((classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(bitLimbDrawRelativeTo));
                                debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                                int intDrawSequenceIndex = 0;



                                // Draw-sequence names become indexes; "-do-not-draw-" or an
                                // unknown name gives -1, the cLimb_DoNotDraw value.
                                int intNumlimbDraws = (int)formatter.Deserialize(fs);
                                debug("after NumInDrawSequence " + intNumlimbDraws.ToString());


                                //limbs in draw sequence are stored as integer indexes into the compiled list of limbs in costuminfo

                                debug("forEAch LimbInDrawSequence");
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {

                                    intDebugIndent = 2;
                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                    debug("after DrawSequence LimbName " + strLimbName);
                                    debug("-----------------------------Limb[" + intLimbCounter.ToString() + "]" + strLimbName + "-------------------");
                                    
                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    int intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
                                    cFrame.lstDrawSequence.Add(intLimbIndex);

                                    if (cLimb == null)
                                        intDrawSequenceIndex = cFrame.lstDrawSequence.Count;

                                }


                                debug("----------------------------------forEach LimbToDraw");

                                //06.28.2018 clear out the frame override property.
                                //and add to it if we read in a limb that is overriden.
                                cFrame.lstOverride.Clear();

                                // lstOverride is emptied before the records are read, so
                                // afterwards it holds exactly the limbs whose record has Override
                                // set, in record order. A limb named in two overriding records is
                                // added twice.
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {
                                    intDebugIndent = 3;


                                    classAnimation_Frame_LimbData cFrameData = new classAnimation_Frame_LimbData(ref cFrame);
                                    cFrame.lstData.Add(cFrameData);

                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();

                                    debug("-------------------LImbCounter(" + intLimbCounter.ToString() + ")" + strLimbName + "--------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName); 

                                    cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);

                                    // An unknown limb name falls back to the master limb's index,
                                    // and that is the limb an override then adds.
                                    if (cFrameData.intLimbIndex < 0)
                                    {
                                        cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cSprite.cCostumeInfo_Default.cLimb_Master);
                                        debug("after Limbname : Null");
                                    }
                                    else
                                        debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex].Name);

                                    
                                    // Override comes right after the limb name in SP5 and SP6
                                    // records; SP4 and SP3 records have none.
                                    cFrameData.Override = (bool)formatter.Deserialize(fs);
                                    debug("after Override " + cFrameData.Override.ToString());

                                    //added 06.28.2018
                                    if (cFrameData.Override)
                                        cFrame.lstOverride.Add(cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex]);


                                    // Angle and factor are unboxed as double, the type Save writes
                                    // them as.
                                    cFrameData.Angle = (double)formatter.Deserialize(fs);
                                    debug("after Angle " + cFrameData.Angle.ToString());

                                    double bitSCMag = (double)formatter.Deserialize(fs);

                                    cFrameData.SlaveContactMagnitude_Factor = bitSCMag;
                                    debug("after SCMag_Factor " + cFrameData.SlaveContactMagnitude_Factor.ToString());

                                    // Opacity is read as a byte, so the saved value must have been
                                    // boxed as a byte.
                                    cFrameData.Opacity = (byte)formatter.Deserialize(fs);
                                    debug("after opacity");

                                    // The colour filter is stored as a flag followed by three
                                    // channel bytes, in that order.
                                    cFrameData.ColorFilter.Valid = (bool)formatter.Deserialize(fs);
                                    debug("after ColorFilter.Valid");

				                    byte cfb_byteR = (byte)formatter.Deserialize(fs);
                                    debug("after ColorFilter.R");

				                    byte cfb_byteG = (byte)formatter.Deserialize(fs);
                                    debug("after ColorFilter.G");

				                    byte cfb_byteB = (byte)formatter.Deserialize(fs);

                                    debug("after ColorFilter.B");

				                    // Color.FromArgb with three arguments makes the colour opaque:
				                    // bytes 255, 128 and 0 give R 255, G 128, B 0 with alpha 255,
				                    // whatever alpha the filter had when saved.
				                    cFrameData.ColorFilter.clr = Color.FromArgb(cfb_byteR, cfb_byteG, cfb_byteB);

                                    debug("after ColorFilter");

                                    cFrameData.ImageList_Name = (string)formatter.Deserialize(fs);
                                    debug("after LimbImageDrawList_Name " + cFrameData.ImageList_Name);

                                }
                            }
                            debug("End animation : " + cAnimation.Name);

                        }
                        catch (Exception ex)
                        {
                            debug("err: " + ex);

                            strDebugFilename = "rtf_Load";
                            eDebugOutput = enuDebugOutput.none;
                            debugSave();

                        }



                        // The animation is registered by name even when its frames failed part
                        // way.
                        object cObjA = cAnimation;
                        cSprite.cBT_Animations.Insert(ref cObjA, cAnimation.Name);


                    }


                    eDebugOutput = enuDebugOutput.none;
                    intDebugIndent = 0;
                    debug("end of load_g3");

                }
                catch (Exception ex)
                {
                    // Errors outside a single animation, including a bad .spT side file, end the
                    // load here with an optional message.
                    if (classSprite.ShowErrorMessages) MessageBox.Show("Error loading file(" + filename + "):" + ex.Message, "Error");
                }


                if (fs != null)
                    fs.Close();

                if (cSprite != null)
                    cSprite.AlphabetizeAnimations();

                debugSave();
                return cSprite;
            }
            else
            {
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("file \"" + filename + "\" not found.");
                return null;
            }

        }
        /// <summary>
        /// Reads the .sp5 layout written by Save_OBSOLETE_SP5. There is no rotation-mode byte,
        /// every image list holds NumImagesPerQuadrant bitmaps, frames have no top-left point, and
        /// limb-data records hold name, override flag, angle, contact-magnitude factor and
        /// image-list name. Error handling and the returned value work as in Load_SP3.
        /// </summary>
        public classSprite Load_SP5(string filename)
        {
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite cSprite = null;

            if (File.Exists(filename))
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open);
                    fs.Position = 0; //seek the start
                    intDebugIndent = 0;

                    debug("startLoad_G3");

                    //read in name
                    string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("before spriteName " + strSpriteName.ToString());

                    //create new sprite
                    cSprite = new classSprite(strSpriteName);

                    // The side file is read through its own stream, leaving this stream's position
                    // where it was.
                    cSprite.textSpriteInfo = TextSpriteInfo_Load(filename);

                    //delete "New Animation"
                    cSprite.Animation_Delete("New Animation");

                    //read in Number of Images
                    cSprite.NumImagesPerQuadrant = (int)formatter.Deserialize(fs);
                    debug("after intNUmImages " + cSprite.NumImagesPerQuadrant.ToString());

                    cSprite.UseRamCache = (bool)formatter.Deserialize(fs);
                    debug("after bool Use RAM Cache");

                    // One limb record per count, in the depth-first order the saver used, the
                    // master's record included.
                    int numLimbs = (int)formatter.Deserialize(fs);
                    debug("after intNumberLimibs " + numLimbs.ToString());
                    debug("forEach Limb");

                    for (int intLimbCounter = 0; intLimbCounter < numLimbs; intLimbCounter++)
                    {
                        intDebugIndent = 1;

                        classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();

                        cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                        debug("after limbName " + cLoadInfo.LimbName);

                        cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                        // A master name with text before "MasterLimb" is cut so it starts there,
                        // for example "Hero_MasterLimb" to "MasterLimb".
                        if (cLoadInfo.MasterLimbName.Contains("MasterLimb"))
                        {
                            int intMasterLimbPos = cLoadInfo.MasterLimbName.IndexOf("MasterLimb");
                            if (intMasterLimbPos > 0)
                                cLoadInfo.MasterLimbName = cLoadInfo.MasterLimbName.Substring(intMasterLimbPos);
                        }
                        debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                        double bitMasterRad = (double)formatter.Deserialize(fs);
                        debug("after MasterRad " + bitMasterRad.ToString());

                        double bitMasterMag = (double)formatter.Deserialize(fs);
                        debug("after MasterMag " + bitMasterRad.ToString());

                        cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                        double bitSlaveRad = (double)formatter.Deserialize(fs);
                        debug("after SlaveRad " + bitSlaveRad.ToString());

                        double bitSlaveMag = (double)formatter.Deserialize(fs);
                        debug("after SlaveMag " + bitSlaveMag.ToString());

                        cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                        int intNumImageLists = (int)formatter.Deserialize(fs);
                        debug("after number of lists:" + intNumImageLists.ToString());

                        //read in the images
                        classSprite_Limb cLimb = null;

                        // Master-named records create no limb; their lists and bitmaps are read
                        // only to move past them.
                        if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                        {

                            cLimb = classSprite_Limb.New(cLoadInfo.LimbName, ref cSprite, null);
                            cLimb.lstImages.Clear();

                        }

                        for (int intImageCounter = 0; intImageCounter < intNumImageLists; intImageCounter++)
                        {

                            classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                            cLimbImages.Name = (string)formatter.Deserialize(fs);

                            if (cLimb != null)
                            {
                                if (cLimb.lstImages != null)
                                {
                                    cLimb.lstImages.Add(cLimbImages);

                                    object cObj = cLimbImages;
                                    cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);
                                }
                            }

                            debug("after Image list name:" + cLimbImages.Name);


                            debug("forEach Bitmap");

                            // SP5 always holds NumImagesPerQuadrant bitmaps per list, which is why
                            // Save_OBSOLETE_SP5 writes through the recursion that writes that
                            // many.
                            for (int intBitMapCounter = 0; intBitMapCounter < cSprite.NumImagesPerQuadrant; intBitMapCounter++)
                            {
                                intDebugIndent = 2;

                                Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                                debug("after Bmp ");

                                cLoadInfo.lstBmp.Add(bmp);
                            }

                            //create a bigger array and import delegating the spot in the array that had previously been in the list.
                            if (cLimb != null)
                            {
                                //create an array that will hold bitmaps for all 4 images.
                                cLimb.lstImages[intImageCounter].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];

                                // Only the first quadrant comes from the file: with 32 per
                                // quadrant, slots 0 to 31 of 128 are filled.
                                for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                    cLimb.lstImages[intImageCounter].bmpImages[i] = cLoadInfo.lstBmp[i];

                                cLoadInfo.lstBmp.Clear();
                            }

                            // The hinge and master link are made once, while the limb's first
                            // image list is read; the master must already have been created from
                            // an earlier record.
                            if (intImageCounter == 0)
                            {
                                if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                                {
                                    //06_18_2018  bugfix: new way of storing slaves in a list of hinges
                                    classSprite_Limb cMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLoadInfo.MasterLimbName);
                                    cLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cLimb, ref cMaster);

                                    cMaster.Slave_Add(ref cLimb);

                                    cLimb.Hinge.Contact.Master = cLoadInfo.cRad_ContactMaster;
                                    cLimb.Hinge.Contact.Slave = cLoadInfo.cRad_ContactSlave;

                                }
                            }


                        }
                    }
                    intDebugIndent = 0;

                    eDebugOutput = enuDebugOutput.none;

                    //read in named animations
                    int numAnimations = (int)formatter.Deserialize(fs);
                    debug("after numAnimations " + numAnimations.ToString());

                    debug("forEAch Animation");
                    // A fresh animation tree is filled by name in step with lstAnimations.
                    cSprite.cBT_Animations = new classBinTree();
                    for (int intAnimationCounter = 0; intAnimationCounter < numAnimations; intAnimationCounter++)
                    {
                        intDebugIndent = 1;

                        classAnimation cAnimation = new classAnimation(ref cSprite);

                        debug("-------------------------start animation [" + intAnimationCounter.ToString() + "]" + cAnimation.Name + "--------------------");

                        cSprite.lstAnimations.Add(cAnimation);

                        cAnimation.Name = ((string)formatter.Deserialize(fs)).Trim();
                        debug("after animation Name " + cAnimation.Name);
                        intDebugIndent = 1;

                        // A failure in one animation's frames stops only that animation; the outer
                        // loop continues from the current stream position.
                        try
                        {
                            int numFrames = (int)formatter.Deserialize(fs);
                            debug("after numFrames " + numFrames.ToString());

                            debug("forEach Frame");
                            for (int intFrameCounter = 0; intFrameCounter < numFrames; intFrameCounter++)
                            {
                                debug("--------------------------------Framecounter:(" + intFrameCounter.ToString() + ")-----------------------------");

                                intDebugIndent = 2;

                                classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

                                cAnimation.lstFrames.Add(cFrame);

                                cFrame.Animation = cAnimation;

                                cFrame.Vertical_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Vertical mirror:" + cFrame.Vertical_Mirror.ToString());
                                cFrame.Horizontal_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Horizontal mirror:" + cFrame.Horizontal_Mirror.ToString());

                                // The relative-to limb is stored by name and turned back into an
                                // index here.
                                string bitLimbDrawRelativeTo = (string)formatter.Deserialize(fs);
                                cFrame.Limb_DrawRelativeTo = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf((classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(bitLimbDrawRelativeTo));
                                debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                                int intDrawSequenceIndex = 0;

                                // The draw-sequence count also sets how many limb-data records are
                                // read below.
                                int intNumlimbDraws = (int)formatter.Deserialize(fs);
                                debug("after NumInDrawSequence " + intNumlimbDraws.ToString());


                                //limbs in draw sequence are stored as integer indexes into the compiled list of limbs in costuminfo

                                debug("forEAch LimbInDrawSequence");
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {

                                    intDebugIndent = 2;
                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                    debug("after DrawSequence LimbName " + strLimbName);
                                    debug("-----------------------------Limb[" + intLimbCounter.ToString() + "]" + strLimbName + "-------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    int intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
                                    cFrame.lstDrawSequence.Add(intLimbIndex);

                                    if (cLimb == null)
                                        intDrawSequenceIndex = cFrame.lstDrawSequence.Count;

                                }


                                debug("----------------------------------forEach LimbToDraw");

                                //06.28.2018 clear out the frame override property.
                                //and add to it if we read in a limb that is overriden.
                                cFrame.lstOverride.Clear();

                                // One limb-data record per draw-sequence entry, each starting with
                                // the limb name.
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {
                                    intDebugIndent = 3;


                                    classAnimation_Frame_LimbData cFrameData = new classAnimation_Frame_LimbData(ref cFrame);
                                    cFrame.lstData.Add(cFrameData);

                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();

                                    debug("-------------------LImbCounter(" + intLimbCounter.ToString() + ")" + strLimbName + "--------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);

                                    if (cFrameData.intLimbIndex < 0)
                                    {
                                        cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cSprite.cCostumeInfo_Default.cLimb_Master);
                                        debug("after Limbname : Null");
                                    }
                                    else
                                        debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex].Name);


                                    // Limbs with Override set are collected into the frame's
                                    // lstOverride as they are read.
                                    cFrameData.Override = (bool)formatter.Deserialize(fs);
                                    debug("after Override " + cFrameData.Override.ToString());

                                    //added 06.28.2018
                                    if (cFrameData.Override)
                                        cFrame.lstOverride.Add(cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex]);


                                    cFrameData.Angle = (double)formatter.Deserialize(fs);
                                    debug("after Angle " + cFrameData.Angle.ToString());

                                    double bitSCMag = (double)formatter.Deserialize(fs);

                                    cFrameData.SlaveContactMagnitude_Factor = bitSCMag;
                                    debug("after SCMag_Factor " + cFrameData.SlaveContactMagnitude_Factor.ToString());

                                    // SP5 records end with the image-list name right after the
                                    // factor; there is no opacity or colour filter.
                                    debug("before LimbDrawList_Name");
                                    cFrameData.ImageList_Name = (string)formatter.Deserialize(fs);
                                    debug("after LimbImageDrawList_Name " + cFrameData.ImageList_Name);

                                }



                            }
                            debug("End animation : " + cAnimation.Name);

                        }
                        catch (Exception ex)
                        {
                            debug("err: " + ex);

                            strDebugFilename = "rtf_Load";
                            eDebugOutput = enuDebugOutput.none;
                            debugSave();

                        }



                        // The animation is inserted by name whether or not its frames loaded
                        // fully.
                        object cObjA = cAnimation;
                        cSprite.cBT_Animations.Insert(ref cObjA, cAnimation.Name);


                    }


                    eDebugOutput = enuDebugOutput.none;
                    intDebugIndent = 0;
                    debug("end of load_g3");

                }
                catch (Exception ex)
                {
                    // Limb-section errors and a failing side file end the load here.
                    if (classSprite.ShowErrorMessages) MessageBox.Show("Error loading file(" + filename + "):" + ex.Message, "Error");
                }


                if (fs != null)
                    fs.Close();

                if (cSprite != null)
                    cSprite.AlphabetizeAnimations(); 

                debugSave();
                return cSprite;
            }
            else
            {
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("file \"" + filename + "\" not found.");
                return null;
            }

        }
        /// <summary>
        /// Reads the .sp4 layout: the same as SP5, except that limb-data records have no override
        /// flag. They hold the limb name, angle, contact-magnitude factor and image-list name, and
        /// frames get no override list. Nothing in this class writes .sp4, so files of this version
        /// are only read. Error handling and the returned value work as in Load_SP3.
        /// </summary>
        public classSprite Load_SP4(string filename)
        {
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite cSprite = null;

            if (File.Exists(filename))
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open);
                    fs.Position = 0; //seek the start
                    intDebugIndent = 0;

                    debug("startLoad_G3");

                    //read in name
                    string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("before spriteName " + strSpriteName.ToString());

                    //create new sprite
                    cSprite = new classSprite(strSpriteName);

                    // The side file is read through its own stream, separate from this one.
                    cSprite.textSpriteInfo = TextSpriteInfo_Load(filename);

                    //delete "New Animation"
                    cSprite.Animation_Delete("New Animation");

                    //read in Number of Images
                    cSprite.NumImagesPerQuadrant = (int)formatter.Deserialize(fs);
                    debug("after intNUmImages " + cSprite.NumImagesPerQuadrant.ToString());

                    cSprite.UseRamCache = (bool)formatter.Deserialize(fs);
                    debug("after bool Use RAM Cache");

                    // The number of limb records, master included, that precede the animation
                    // section.
                    int numLimbs = (int)formatter.Deserialize(fs);
                    debug("after intNumberLimibs " + numLimbs.ToString());
                    debug("forEach Limb");

                    for (int intLimbCounter = 0; intLimbCounter < numLimbs; intLimbCounter++)
                    {
                        intDebugIndent = 1;

                        classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();

                        cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                        debug("after limbName " + cLoadInfo.LimbName);

                        cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                        if (cLoadInfo.MasterLimbName.Contains("MasterLimb"))
                        {
                            int intMasterLimbPos = cLoadInfo.MasterLimbName.IndexOf("MasterLimb");
                            if (intMasterLimbPos > 0)
                                cLoadInfo.MasterLimbName = cLoadInfo.MasterLimbName.Substring(intMasterLimbPos);
                        }
                        debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                        double bitMasterRad = (double)formatter.Deserialize(fs);
                        debug("after MasterRad " + bitMasterRad.ToString());

                        double bitMasterMag = (double)formatter.Deserialize(fs);
                        debug("after MasterMag " + bitMasterRad.ToString());

                        cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                        double bitSlaveRad = (double)formatter.Deserialize(fs);
                        debug("after SlaveRad " + bitSlaveRad.ToString());

                        double bitSlaveMag = (double)formatter.Deserialize(fs);
                        debug("after SlaveMag " + bitSlaveMag.ToString());

                        cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                        int intNumImageLists = (int)formatter.Deserialize(fs);
                        debug("after number of lists:" + intNumImageLists.ToString());

                        //read in the images
                        classSprite_Limb cLimb = null;

                        // Master-named records create no limb; every other record becomes a limb
                        // with only the file's image lists.
                        if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                        {

                            cLimb = classSprite_Limb.New(cLoadInfo.LimbName, ref cSprite, null);
                            cLimb.lstImages.Clear();

                        }

                        for (int intImageCounter = 0; intImageCounter < intNumImageLists; intImageCounter++)
                        {

                            classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                            cLimbImages.Name = (string)formatter.Deserialize(fs);


                            if (cLimb != null)
                            {
                                if (cLimb.lstImages != null)
                                {
                                    cLimb.lstImages.Add(cLimbImages);

                                    object cObj = cLimbImages;
                                    cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);
                                }
                            }

                            debug("after Image list name:" + cLimbImages.Name);


                            debug("forEach Bitmap");

                            // Every list holds NumImagesPerQuadrant bitmaps in this layout.
                            for (int intBitMapCounter = 0; intBitMapCounter < cSprite.NumImagesPerQuadrant; intBitMapCounter++)
                            {
                                intDebugIndent = 2;

                                Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                                debug("after Bmp ");

                                cLoadInfo.lstBmp.Add(bmp);
                            }


                            //create a bigger array and import delegating the spot in the array that had previously been in the list.
                            if (cLimb != null)
                            {
                                //create an array that will hold bitmaps for all 4 images.
                                cLimb.lstImages[intImageCounter].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];

                                // Only the first NumImagesPerQuadrant of the four-quadrant slots
                                // are filled from the file.
                                for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                    cLimb.lstImages[intImageCounter].bmpImages[i] = cLoadInfo.lstBmp[i];


                                cLoadInfo.lstBmp.Clear();
                            }

                            // The hinge to the named master is built during the first image list,
                            // so a limb without lists gets no hinge.
                            if (intImageCounter == 0)
                            {
                                if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                                {

                                    classSprite_Limb cMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLoadInfo.MasterLimbName);
                                    cLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cLimb, ref cMaster);

                                    cMaster.Slave_Add(ref cLimb);

                                    cLimb.Hinge.Contact.Master = cLoadInfo.cRad_ContactMaster;
                                    cLimb.Hinge.Contact.Slave = cLoadInfo.cRad_ContactSlave;

                                }
                            }


                        }
                    }
                    intDebugIndent = 0;

                    eDebugOutput = enuDebugOutput.none;

                    //read in named animations
                    int numAnimations = (int)formatter.Deserialize(fs);
                    debug("after numAnimations " + numAnimations.ToString());

                    debug("forEAch Animation");
                    // A fresh animation tree is filled by name in step with lstAnimations.
                    cSprite.cBT_Animations = new classBinTree();
                    for (int intAnimationCounter = 0; intAnimationCounter < numAnimations; intAnimationCounter++)
                    {
                        intDebugIndent = 1;

                        classAnimation cAnimation = new classAnimation(ref cSprite);

                        debug("-------------------------start animation [" + intAnimationCounter.ToString() + "]" + cAnimation.Name + "--------------------");

                        cSprite.lstAnimations.Add(cAnimation);

                        cAnimation.Name = ((string)formatter.Deserialize(fs)).Trim();
                        debug("after animation Name " + cAnimation.Name);
                        intDebugIndent = 1;

                        // An error here ends only this animation; what was read so far is kept.
                        try
                        {
                            int numFrames = (int)formatter.Deserialize(fs);
                            debug("after numFrames " + numFrames.ToString());

                            debug("forEach Frame");
                            for (int intFrameCounter = 0; intFrameCounter < numFrames; intFrameCounter++)
                            {
                                debug("--------------------------------Framecounter:(" + intFrameCounter.ToString() + ")-----------------------------");

                                intDebugIndent = 2;

                                classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

                                cAnimation.lstFrames.Add(cFrame);

                                cFrame.Animation = cAnimation;

                                cFrame.Vertical_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Vertical mirror:" + cFrame.Vertical_Mirror.ToString());
                                cFrame.Horizontal_Mirror = (bool)formatter.Deserialize(fs);
                                debug("after Horizontal mirror:" + cFrame.Horizontal_Mirror.ToString());

                                // The relative-to name is turned back into an index into the
                                // rebuilt lstLimbs.
                                string bitLimbDrawRelativeTo = (string)formatter.Deserialize(fs);
                                cFrame.Limb_DrawRelativeTo = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf((classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(bitLimbDrawRelativeTo));
                                debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                                int intDrawSequenceIndex = 0;



                                // The draw-sequence count also decides how many limb-data records
                                // follow.
                                int intNumlimbDraws = (int)formatter.Deserialize(fs);
                                debug("after NumInDrawSequence " + intNumlimbDraws.ToString());


                                //limbs in draw sequence are stored as integer indexes into the compiled list of limbs in costuminfo

                                debug("forEAch LimbInDrawSequence");
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {

                                    intDebugIndent = 2;
                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                    debug("after DrawSequence LimbName " + strLimbName);
                                    debug("-----------------------------Limb[" + intLimbCounter.ToString() + "]" + strLimbName + "-------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    int intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
                                    cFrame.lstDrawSequence.Add(intLimbIndex);

                                    if (cLimb == null)
                                        intDrawSequenceIndex = cFrame.lstDrawSequence.Count;

                                }


                                debug("----------------------------------forEach LimbToDraw");
                                // SP4 records have no override flag, so nothing is added to the
                                // frame's override list.
                                for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                                {
                                    intDebugIndent = 3;


                                    classAnimation_Frame_LimbData cFrameData = new classAnimation_Frame_LimbData(ref cFrame);
                                    cFrame.lstData.Add(cFrameData);

                                    string strLimbName = ((string)formatter.Deserialize(fs)).Trim();

                                    debug("-------------------LImbCounter(" + intLimbCounter.ToString() + ")" + strLimbName + "--------------------");

                                    classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                    cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);

                                    // An unknown limb name falls back to the master limb's index.
                                    if (cFrameData.intLimbIndex < 0)
                                    {
                                        cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cSprite.cCostumeInfo_Default.cLimb_Master);
                                        debug("after Limbname : Null");
                                    }
                                    else
                                        debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex].Name);

                                    // Angle, then factor, both unboxed as double.
                                    cFrameData.Angle = (double)formatter.Deserialize(fs);
                                    debug("after Angle " + cFrameData.Angle.ToString());

                                    double bitSCMag = (double)formatter.Deserialize(fs);

                                    cFrameData.SlaveContactMagnitude_Factor = bitSCMag;
                                    debug("after SCMag_Factor " + cFrameData.SlaveContactMagnitude_Factor.ToString());

                                    debug("before LimbDrawList_Name");
                                    cFrameData.ImageList_Name = (string)formatter.Deserialize(fs);
                                    debug("after LimbImageDrawList_Name " + cFrameData.ImageList_Name);

                                }



                            }
                            debug("End animation : " + cAnimation.Name);

                        }
                        catch (Exception ex)
                        {
                            debug("err: " + ex);

                            strDebugFilename = "rtf_Load";
                            eDebugOutput = enuDebugOutput.none;
                            debugSave();

                        }



                        // The animation is inserted by name even after a failure in its frames.
                        object cObjA = cAnimation;
                        cSprite.cBT_Animations.Insert(ref cObjA, cAnimation.Name);


                    }


                    eDebugOutput = enuDebugOutput.none;
                    intDebugIndent = 0;
                    debug("end of load_g3");

                }
                catch (Exception ex)
                {
                    // Errors outside a single animation end the load here with an optional
                    // message.
                    if (classSprite.ShowErrorMessages) MessageBox.Show("Error loading file(" + filename + "):" + ex.Message, "Error");
                }


                if (fs != null)
                    fs.Close();

                if (cSprite != null)
                    cSprite.AlphabetizeAnimations();

                debugSave();
                return cSprite;
            }
            else
            {
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("file \"" + filename + "\" not found.");
                return null;
            }

        }
        /// <summary>
        /// Reads an SP3 layout from a byte array instead of a file. With no file to sit beside, no
        /// text-sprite side file is loaded. Errors go to the debug output rather than a message
        /// box, whatever ShowErrorMessages says. The sprite built before any error is returned, or
        /// null if the failure came first.
        /// </summary>
        public classSprite Load_SP3(byte[] bytSpriteFile)
        {
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite cSprite = null;

            // This local MemoryStream hides the fs field: the reads below use it, while debug, in
            // a mode that prints positions, reads the field instead.
            MemoryStream fs = new MemoryStream(bytSpriteFile);
            try
            {
                fs.Position = 0; //seek the start
                intDebugIndent = 0;

                debug("startLoad_G3");

                //read in name
                string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                debug("after spriteName " + strSpriteName.ToString());


                // Unlike the file readers, this one never sets textSpriteInfo, so the sprite keeps
                // whatever value its constructor gives it.
                cSprite = new classSprite(strSpriteName);


                //delete "New Animation"
                cSprite.Animation_Delete("New Animation");

                //read in Number of Images
                cSprite.NumImagesPerQuadrant = (int)formatter.Deserialize(fs);
                debug("after intNUmImages " + cSprite.NumImagesPerQuadrant.ToString());

                cSprite.UseRamCache = (bool)formatter.Deserialize(fs);
                debug("after bool Use RAM Cache");

                int numLimbs = (int)formatter.Deserialize(fs);
                debug("after intNumberLimibs " + numLimbs.ToString());
                debug("forEach Limb");

                for (int intLimbCounter = 0; intLimbCounter < numLimbs; intLimbCounter++)
                {
                    intDebugIndent = 1;

                    classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();


                    cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                    debug("after limbName " + cLoadInfo.LimbName);


                    // A master name with text before "MasterLimb" is cut to start there, as in the
                    // file readers.
                    cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                    if (cLoadInfo.MasterLimbName.Contains("MasterLimb"))
                    {
                        int intMasterLimbPos = cLoadInfo.MasterLimbName.IndexOf("MasterLimb");
                        if (intMasterLimbPos > 0)
                            cLoadInfo.MasterLimbName = cLoadInfo.MasterLimbName.Substring(intMasterLimbPos);
                    }
                    debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                    double bitMasterRad = (double)formatter.Deserialize(fs);
                    debug("after MasterRad " + bitMasterRad.ToString());

                    double bitMasterMag = (double)formatter.Deserialize(fs);
                    debug("after MasterMag " + bitMasterRad.ToString());

                    cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                    double bitSlaveRad = (double)formatter.Deserialize(fs);
                    debug("after SlaveRad " + bitSlaveRad.ToString());

                    debug("before SlaveMag");
                    double bitSlaveMag = (double)formatter.Deserialize(fs);
                    debug("after SlaveMag " + bitSlaveMag.ToString());

                    cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                    int intNumImageLists = (int)formatter.Deserialize(fs);
                    debug("after number of lists:" + intNumImageLists.ToString());


                    //read in the images
                    classSprite_Limb cLimb = null;
                    // Master-named records create no limb; their data is read only to keep the
                    // stream aligned.
                    if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                    {
                        cLimb = classSprite_Limb.New(cLoadInfo.LimbName, ref cSprite, null);
                        cLimb.lstImages.Clear();

                    }

                    for (int intImageCounter = 0; intImageCounter < intNumImageLists; intImageCounter++)
                    {

                        classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                        cLimbImages.Name = (string)formatter.Deserialize(fs);

                        if (cLimb != null)
                        {
                            if (cLimb.lstImages != null)
                            {
                                cLimb.lstImages.Add(cLimbImages);

                                object cObj = cLimbImages;
                                cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);

                            }
                        }
                        debug("after Image list name:" + cLimbImages.Name);


                        debug("forEach Bitmap");

                        // SP3 stores NumImagesPerQuadrant bitmaps per list.
                        for (int intBitMapCounter = 0; intBitMapCounter < cSprite.NumImagesPerQuadrant; intBitMapCounter++)
                        {
                            intDebugIndent = 2;

                            debug("before BMP");
                            Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                            debug("after Bmp ");

                            cLoadInfo.lstBmp.Add(bmp);


                        }



                        //create a bigger array and import delegating the spot in the array that had previously been in the list.
                        if (cLimb != null)
                        {
                            //create an array that will hold bitmaps for all 4 images.
                            cLimb.lstImages[intImageCounter].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];

                            // The first quadrant's slots are filled from the file; the other three
                            // quarters of the array stay null.
                            for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                cLimb.lstImages[intImageCounter].bmpImages[i] = cLoadInfo.lstBmp[i];


                            cLoadInfo.lstBmp.Clear();
                        }

                        // The hinge to the named master is built while the first list is read,
                        // which requires the master's record to come earlier.
                        if (intImageCounter == 0)
                        {
                            if (cLoadInfo.LimbName.IndexOf("MasterLimb") < 0)
                            {
                                //06_18_2018  bugfix: new way of storing slaves in a list of hinges
                                classSprite_Limb cMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLoadInfo.MasterLimbName);
                                cLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cLimb, ref cMaster);

                                cMaster.Slave_Add(ref cLimb);

                                cLimb.Hinge.Contact.Master = cLoadInfo.cRad_ContactMaster;
                                cLimb.Hinge.Contact.Slave = cLoadInfo.cRad_ContactSlave;

                            }
                        }


                    }
                }
                intDebugIndent = 0;

                eDebugOutput = enuDebugOutput.none;

                //read in named animations
                int numAnimations = (int)formatter.Deserialize(fs);
                debug("after numAnimations " + numAnimations.ToString());

                debug("forEAch Animation");
                // A fresh animation tree is filled by name alongside lstAnimations.
                cSprite.cBT_Animations = new classBinTree();
                for (int intAnimationCounter = 0; intAnimationCounter < numAnimations; intAnimationCounter++)
                {
                    intDebugIndent = 1;

                    classAnimation cAnimation = new classAnimation(ref cSprite);

                    debug("-------------------------start animation [" + intAnimationCounter.ToString() + "]" + cAnimation.Name + "--------------------");

                    cSprite.lstAnimations.Add(cAnimation);

                    cAnimation.Name = ((string)formatter.Deserialize(fs)).Trim();
                    debug("after animation Name " + cAnimation.Name);
                    intDebugIndent = 1;

                    // An error in one animation's frames is logged and that animation is kept as
                    // far as it got.
                    try
                    {
                        int numFrames = (int)formatter.Deserialize(fs);
                        debug("after numFrames " + numFrames.ToString());

                        debug("forEach Frame");
                        for (int intFrameCounter = 0; intFrameCounter < numFrames; intFrameCounter++)
                        {
                            debug("--------------------------------Framecounter:(" + intFrameCounter.ToString() + ")-----------------------------");

                            intDebugIndent = 2;

                            classAnimation_Frame cFrame = new classAnimation_Frame(ref cSprite);

                            cAnimation.lstFrames.Add(cFrame);

                            cFrame.Animation = cAnimation;

                            // SP3 frames start with their top-left point as two ints.
                            cFrame.ptTL.X = (int)formatter.Deserialize(fs);
                            debug("after FramePtTL.x " + cFrame.ptTL.X.ToString());
                            cFrame.ptTL.Y = (int)formatter.Deserialize(fs);
                            debug("after FramePtTL.y " + cFrame.ptTL.Y.ToString());

                            cFrame.Vertical_Mirror = (bool)formatter.Deserialize(fs);
                            debug("after Vertical mirror:" + cFrame.Vertical_Mirror.ToString());
                            cFrame.Horizontal_Mirror = (bool)formatter.Deserialize(fs);
                            debug("after Horizontal mirror:" + cFrame.Horizontal_Mirror.ToString());

                            string bitLimbDrawRelativeTo = (string)formatter.Deserialize(fs);


                            // The relative-to name becomes an index again; an unknown name gives
                            // -1.
                            cFrame.Limb_DrawRelativeTo = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf((classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(bitLimbDrawRelativeTo));
                            debug("after Limb_DrawRelativeTo " + cFrame.ptTL.Y.ToString());

                            int intDrawSequenceIndex = 0;



                            // The draw-sequence count is also the number of limb-data records that
                            // follow.
                            int intNumlimbDraws = (int)formatter.Deserialize(fs);
                            debug("after NumInDrawSequence " + intNumlimbDraws.ToString());


                            //limbs in draw sequence are stored as integer indexes into the compiled list of limbs in costuminfo

                            debug("forEAch LimbInDrawSequence");
                            for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                            {

                                intDebugIndent = 2;
                                string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                debug("after DrawSequence LimbName " + strLimbName);
                                debug("-----------------------------Limb[" + intLimbCounter.ToString() + "]" + strLimbName + "-------------------");
                                classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);

                                int intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);
                                cFrame.lstDrawSequence.Add(intLimbIndex);

                                if (cLimb == null)
                                    intDrawSequenceIndex = cFrame.lstDrawSequence.Count;

                            }


                            debug("----------------------------------forEach LimbToDraw");
                            // Each record is limb name, angle, factor, draw-centre point and
                            // image-list name.
                            for (int intLimbCounter = 0; intLimbCounter < intNumlimbDraws; intLimbCounter++)
                            {
                                intDebugIndent = 3;

                                classAnimation_Frame_LimbData cFrameData = new classAnimation_Frame_LimbData(ref cFrame);
                                cFrame.lstData.Add(cFrameData);

                                string strLimbName = ((string)formatter.Deserialize(fs)).Trim();
                                debug("after LimbName" + strLimbName);
                                debug("-------------------LImbCounter(" + intLimbCounter.ToString() + ")" + strLimbName + "--------------------");

                                classSprite_Limb cLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(strLimbName);


                                cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cLimb);

                                if (cFrameData.intLimbIndex < 0)
                                {
                                    cFrameData.intLimbIndex = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cSprite.cCostumeInfo_Default.cLimb_Master);
                                    debug("after Limbname : Null");
                                }
                                else
                                    debug("after LimbName " + cSprite.cCostumeInfo_Default.lstLimbs[cFrameData.intLimbIndex].Name);

                                cFrameData.Angle = (double)formatter.Deserialize(fs);
                                debug("after Angle " + cFrameData.Angle.ToString());

                                double bitSCMag = (double)formatter.Deserialize(fs);

                                cFrameData.SlaveContactMagnitude_Factor = bitSCMag;
                                debug("after SCMag_Factor " + cFrameData.SlaveContactMagnitude_Factor.ToString());

                                // The draw-centre point is two ints, combined into a Point after
                                // both are read.
                                int bitPTDC_X = (int)formatter.Deserialize(fs);
                                debug("after ptDrawCenter.x " + cFrameData.ptDrawCenter.X.ToString());
                                int bitPTDC_Y = (int)formatter.Deserialize(fs);
                                debug("after ptDrawCenter.y " + cFrameData.ptDrawCenter.Y.ToString());

                                cFrameData.ptDrawCenter = new Point(bitPTDC_X, bitPTDC_Y);

                                cFrameData.ImageList_Name = (string)formatter.Deserialize(fs);
                                debug("after LimbImageDrawList_Name " + cFrameData.ImageList_Name);

                            }



                        }
                        debug("End animation : " + cAnimation.Name);

                    }
                    catch (Exception ex)
                    {
                        debug("err: " + ex);

                        strDebugFilename = "rtf_Load";
                        eDebugOutput = enuDebugOutput.none;
                        debugSave();

                    }



                    // The animation is registered by name even if its frames failed part way.
                    object cObjA = cAnimation;
                    cSprite.cBT_Animations.Insert(ref cObjA, cAnimation.Name);


                }


                eDebugOutput = enuDebugOutput.none;
                intDebugIndent = 0;
                debug("end of load_g3");

            }
            catch (Exception ex)
            {
                // Failures are only printed to the debug output; the partly built sprite is still
                // returned below.
                System.Diagnostics.Debug.Print("SpriteMaker.Load(byte[] memoryStream) Error:" + ex.Message);

            }


            // The local MemoryStream is closed here, not the fs field.
            if (fs != null)
                fs.Close();

            if (cSprite != null)
                cSprite.AlphabetizeAnimations();

            debugSave();
            return cSprite;


        }

        //--------------------------------[COSTUME INFO]---------------------------
        public classSprite_CostumeInfo Load_CostumeInfo(ref classSprite cSprite, string filename)
        {
            // Loads a .cst costume onto a sprite that is already loaded. Limb records are read
            // until the end of the stream. Each record that matches a default-costume limb by name
            // becomes a new costume limb, whose image lists line up with the default limb's by
            // name and take unmatched lists from the default limb. Then every default limb missing
            // from the file is copied into the costume, and all hinges are rebuilt between costume
            // limbs. The result is added to the sprite's lstCostumeInfo and returned.
            debugClear();

            eDebugOutput = enuDebugOutput.none;
            classSprite_CostumeInfo cCostumeInfo = null;
            classSprite_CostumeInfo cCostumeInfo_Factory = cSprite.cCostumeInfo_Default;

            if (File.Exists(filename))
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open);
                    fs.Position = 0; //seek the start
                    intDebugIndent = 0;

                    debug("startLoad_G3");

                    //read in name
                    string strSpriteName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("after spriteName " + strSpriteName.ToString());


                    // The sprite-name check ignores case, so a costume saved for "Hero" loads onto
                    // "HERO". On a mismatch the message is shown even when ShowErrorMessages is
                    // off, and null is returned without adding a costume.
                    if (string.Compare(strSpriteName.ToUpper(), cSprite.Name.ToUpper()) != 0)
                    {
                        MessageBox.Show("sprite name and CostumeInfo-SpriteName do not match");
                        fs.Close();
                        return null;
                    }
                    //read in name
                    debug("startLoad_G3");
                    string strSpriteCostumeInfonName = ((string)formatter.Deserialize(fs)).Trim();
                    debug("before spriteName " + strSpriteCostumeInfonName.ToString());

                    //create new sprite
                    cCostumeInfo = new classSprite_CostumeInfo(cSprite.Name);
                    cCostumeInfo.Name = strSpriteCostumeInfonName;

                    // The costume's list starts as a new list holding the same limb objects as the
                    // default costume, in the same order, so the indexes match. Costume limbs
                    // later replace entries at those indexes.
                    cCostumeInfo.lstLimbs.AddRange(cSprite.cCostumeInfo_Default.lstLimbs);

                    debug("forEach Limb");
                    // No limb count is stored, so records are read while the stream has bytes
                    // left. A trailing partial record ends in an exception caught below.
                    for (int intLimbCounter = 0; (fs.Position < fs.Length); intLimbCounter++)
                    {
                        intDebugIndent = 1;

                        classLoadLimbsInfo cLoadInfo = new classLoadLimbsInfo();

                        cLoadInfo.LimbName = (string)formatter.Deserialize(fs);
                        debug("after limbName " + cLoadInfo.LimbName);

                        // Unlike the sprite readers, the master name is only trimmed, not cut at
                        // "MasterLimb". It is kept in cLoadInfo, but the hinge rebuild below takes
                        // masters from the default costume instead.
                        cLoadInfo.MasterLimbName = ((string)formatter.Deserialize(fs)).Trim();
                        debug("after MasterLimbName " + cLoadInfo.MasterLimbName);

                        double bitMasterRad = (double)formatter.Deserialize(fs);
                        debug("after MasterRad " + bitMasterRad.ToString());

                        double bitMasterMag = (double)formatter.Deserialize(fs);
                        debug("after MasterMag " + bitMasterRad.ToString());

                        cLoadInfo.cRad_ContactMaster = new classRadialCoordinate(bitMasterRad, bitMasterMag);

                        double bitSlaveRad = (double)formatter.Deserialize(fs);
                        debug("after SlaveRad " + bitSlaveRad.ToString());

                        double bitSlaveMag = (double)formatter.Deserialize(fs);
                        debug("after SlaveMag " + bitSlaveMag.ToString());

                        cLoadInfo.cRad_ContactSlave = new classRadialCoordinate(bitSlaveRad, bitSlaveMag);

                        int intNumImageLists = (int)formatter.Deserialize(fs);
                        debug("after number of lists:" + intNumImageLists.ToString());

                        //read in the images
                        classSprite_Limb cOLimb = null;
                        classSprite_Limb cLimb = null;

                        // Every record becomes a fresh limb tied to this sprite and costume.
                        // cLoadInfo stays attached so the hinge rebuild can reuse the contacts
                        // read from the file.
                        cLimb = new classSprite_Limb();
                        cLimb.cSprite = cSprite;
                        cLimb.cCostumeInfo = cCostumeInfo;
                        cLimb.cLoadInfo = cLoadInfo;
                        cLimb.Name = cLoadInfo.LimbName;
                        // IndexOf(...) > 0 is true only when "MasterLimb" follows at least one
                        // other character. "HeroMasterLimb" becomes the costume's master;
                        // "MasterLimb" alone does not.
                        if (cLoadInfo.LimbName.IndexOf("MasterLimb") > 0)
                            cCostumeInfo.cLimb_Master = cLimb;



                        // The default costume's limb with the same name decides where this limb
                        // goes. A record with no default counterpart is read through but never
                        // added to the costume.
                        cOLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cLimb.Name);

                        // The limb's image lists start as nulls: one per default-limb list, or one
                        // per list in the file when there is no default limb. For example, a
                        // default limb with three lists gives three null slots even if the file
                        // holds only one.
                        cLimb.lstImages.AddRange(new classSprite_Limb.classSprite_Limb_Images[cOLimb != null?cOLimb.lstImages.Count:intNumImageLists].ToList());


                        bool bool_keepgoing = true;
                        // bool_keepgoing stops the loop once a list name cannot be read, so later
                        // lists of this record are not attempted.
                        for (int intImageCounter = 0; ((bool_keepgoing) && (intImageCounter < intNumImageLists)); intImageCounter++)
                        {

                            classSprite_Limb.classSprite_Limb_Images cLimbImages = new classSprite_Limb.classSprite_Limb_Images();
                            debug("before Image List Name:");
                            try
                            {
                                cLimbImages.Name = (string)formatter.Deserialize(fs);
                            }
                            catch(Exception)
                            {
                                bool_keepgoing = false;

                            }


                            classSprite_Limb.classSprite_Limb_Images cOLimbImages = null;
                            // A list is placed by name. If the default limb has a list of the same
                            // name, this one goes at that list's index, so a costume's "walk" list
                            // replaces the default "walk" list wherever it sits.
                            if ((cOLimb != null)&&(cLimbImages.Name.Length>0))
                                cOLimbImages = (classSprite_Limb.classSprite_Limb_Images)cOLimb.cBT_LimbImages.Search(cLimbImages.Name);
                            int position = 0;

                            if (cOLimb != null)
                            {
                                if (cLimb != null)
                                {
                                    if (cLimb.lstImages != null)
                                    {
                                    
                                        if (cOLimbImages != null)
                                        {
                                        
                                            position = cOLimb.lstImages.IndexOf(cOLimbImages);

                                            if ((position >= 0) && (position < cLimb.lstImages.Count))
                                            {

                                                cLimb.lstImages[position] = cLimbImages;

                                                object cObj = cLimbImages;
                                                cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);

                                           }
                                     

                                    
                                        }

                                      
                                        else//create mock names if the save file names do not match the factory names
                                        {
                                            // A list name the default limb lacks goes into slot 0,
                                            // replacing what was there. Several unmatched lists in
                                            // one record therefore overwrite each other, and only
                                            // the last remains.
                                            cLimb.lstImages[0] = cLimbImages;

                                            object cObj = cLimbImages;
                                            cLimb.cBT_LimbImages.Insert(ref cObj, cLimbImages.Name);
                                        }
                                    }
                                }
                                debug("after Image list name:" + cLimbImages.Name);
                            }
                            



                            debug("forEach Bitmap");

                            // Costume files always hold NumImagesPerQuadrant bitmaps per list, as
                            // Save_CostumeInfo_Recursion writes them.
                            for (int intBitMapCounter = 0; intBitMapCounter < cSprite.NumImagesPerQuadrant; intBitMapCounter++)
                            {
                                intDebugIndent = 2;

                                Bitmap bmp = (Bitmap)formatter.Deserialize(fs);
                                debug("after Bmp ");

                                cLoadInfo.lstBmp.Add(bmp);
                            }



                            //create a bigger array and import delegating the spot in the array that had previously been in the list.
 

                            if (cOLimb != null)
                            {
                                if (cLimb != null)
                                {
                                    // The bitmaps go into the slot chosen above, in a
                                    // four-quadrant array whose first NumImagesPerQuadrant entries
                                    // are filled.
                                    cLimb.lstImages[position].bmpImages = new Bitmap[4 * cSprite.NumImagesPerQuadrant];//xfer from ld to cstm

                                    for (int i = 0; i < cSprite.NumImagesPerQuadrant; i++)
                                        cLimb.lstImages[position].bmpImages[i] = cLoadInfo.lstBmp[i];


                                    cLoadInfo.lstBmp.Clear();



                                }
                                
                                // Slots the file did not fill receive the default limb's own
                                // image-list objects, so the costume and the default costume share
                                // those lists.
                                for (int i = 0; i < cOLimb.lstImages.Count; i++)
                                {
                                    if (cLimb.lstImages[i] == null)
                                    {
                                        classSprite_Limb.classSprite_Limb_Images cOimages = cOLimb.lstImages[i];

                                        cLimb.lstImages[i] = cOimages;


                                    }
                                }

                                // The limb is inserted into the costume tree and placed at the
                                // default limb's index in lstLimbs. This runs once for each image
                                // list the record holds.
                                int index = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cOLimb);
                                //convert the cLimb to an object first
                                object cObjLimb = cLimb;
                                if (cSprite != null)
                                {
                                    cCostumeInfo.cBT_Limbs.Insert(ref cObjLimb, cLoadInfo.LimbName);
                                    cCostumeInfo.lstLimbs[index] = cLimb;
                                }


                            }
                        } //for loop
                    } //for loop




                    //make all the points of the heirarchy hinges reference the new limb.
                    List<object> lstLimbs = cSprite.cCostumeInfo_Default.cBT_Limbs.Traverse();
                    // First pass over every default limb. Any limb the file did not provide is
                    // replaced in the costume by a Copy of the default limb, at the same index and
                    // in the costume tree, so afterwards every default limb name is found in the
                    // costume.
                    for (int loopLS = 0; loopLS < lstLimbs.Count; loopLS++)
                    {
                        classSprite_Limb cFactoryLimb = (classSprite_Limb)lstLimbs[loopLS];

                        //if the cCostumeInfo limbs don't contain this limb, then it is an overriden limb.
                        classSprite_Limb cCustomLimb = (classSprite_Limb)cCostumeInfo.cBT_Limbs.Search(cFactoryLimb.Name);
                        if (cCustomLimb == null)
                        {
                            //switch reference to a copy of the factory limb
                            int index = cSprite.cCostumeInfo_Default.lstLimbs.IndexOf(cFactoryLimb);
                            // The bounds check skips a default limb that is in the tree but not in
                            // lstLimbs.
                            if ((index >= 0) && (index < cSprite.cCostumeInfo_Default.lstLimbs.Count))
                            {
                                classSprite_Limb cCustomized = cFactoryLimb.Copy();
                                cCustomized.cCostumeInfo = cCostumeInfo;

                                cCostumeInfo.lstLimbs[index] = cCustomized;

                                object cObj = cCustomized;
                                cCostumeInfo.cBT_Limbs.Insert(ref cObj, cCustomized.Name);
                            }

                        }

                    }

                    //then go through again, and build the hinges.... so they don't get generated pointing to the factory again

                    for (int loopLS = 0; loopLS < lstLimbs.Count; loopLS++)
                    { 
                        // Second pass: each default limb with a hinge has its costume counterpart
                        // hinged to the costume limb bearing the default master's name, and added
                        // as that master's slave. It must follow the first pass, because both
                        // lookups need every name to be present in the costume tree.
                        classSprite_Limb cFactoryLimb = (classSprite_Limb)lstLimbs[loopLS];
                        classSprite_Limb cCustomLimb = (classSprite_Limb)cCostumeInfo.cBT_Limbs.Search(cFactoryLimb.Name);
                        classSprite_Limb cDefaultLimb = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cFactoryLimb.Name);

                        // The default master limb has no hinge, so its costume counterpart gets
                        // none here either.
                        if (cDefaultLimb.Hinge != null)
                        {
                            //reconstruct the slave's link to the costum Limb
                            classSprite_Limb cDefaultMaster = (classSprite_Limb)cSprite.cCostumeInfo_Default.cBT_Limbs.Search(cDefaultLimb.Hinge.Limb_Master.Name);
                            //and the mater's link to the costum slave

                            classSprite_Limb cCustomMaster = (classSprite_Limb)cCostumeInfo.cBT_Limbs.Search(cDefaultMaster.Name);

                            cCustomLimb.Hinge = new classSprite_Hinge(ref cSprite, ref cCustomLimb, ref cCustomMaster);

                            cCustomMaster.Slave_Add(ref cCustomLimb);

                            // When the costume limb has cLoadInfo, as every limb built from the
                            // file does, the contacts read from the file are used. Otherwise the
                            // hinge takes the results of Copy() on the default hinge's contacts.
                            cCustomLimb.Hinge.Contact.Master = (cCustomLimb.cLoadInfo != null)? cCustomLimb.cLoadInfo.cRad_ContactMaster : cFactoryLimb.Hinge.Contact.Master.Copy();
                            cCustomLimb.Hinge.Contact.Slave = (cCustomLimb.cLoadInfo != null)? cCustomLimb.cLoadInfo.cRad_ContactSlave : cFactoryLimb.Hinge.Contact.Slave.Copy();

                        }

                    }



                    intDebugIndent = 0;

                    eDebugOutput = enuDebugOutput.none;

                    intDebugIndent = 0;
                    debug("end of load_g3");

                }
                catch (Exception ex)
                {
                    // On error the stream is closed here and again below; closing twice is
                    // allowed.
                    if(fs != null) fs.Close();
                    if (classSprite.ShowErrorMessages) 
                        MessageBox.Show("Error loading file(" + filename + "):" + ex.Message, "Error");
                }

                if (fs != null)
                    fs.Close();

                debugSave();

                // This runs after the catch too, so a costume that failed part way is still added
                // and returned. If the failure came before the costume object existed, null is
                // added to lstCostumeInfo.
                cSprite.lstCostumeInfo.Add(cCostumeInfo);

                return cCostumeInfo;
            }
            else
            {
                // A missing file is reported only when messages are enabled, and nothing is added
                // to the sprite.
                if (classSprite.ShowErrorMessages)
                    MessageBox.Show("file \"" + filename + "\" not found.");

                return null;
            }
        }
    }
}
