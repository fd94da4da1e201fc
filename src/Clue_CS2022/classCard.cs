/*
 * Represents one card: it sorts the card into suspect, weapon or room by its place in enuCards,
 * prepares its picture, and sets up values for animating it between two points. The constructor
 * classifies the card first and then loads the image, advancing the form's progress bar as it
 * goes. The picture comes from a .rBMP file in the current directory or one of its ancestors, and
 * a file found elsewhere is copied into the current directory. Failing that, the picture is
 * rendered from an embedded resource, getImage is called for indices 0 to 3, and the result is
 * saved to the current directory so later runs can load it.
 */
using System;
using System.IO;
using the_Game_of_Clue_C__2022.Properties;
using System.Drawing;
using PicTray;

namespace Clue_CS2022
{
    public class classCard
    {
        public enuCardType  eType;
        public enuCards     eCardName;
        public classSuspect cSuspect;

      /** Local Vars */
        formClue_2022       MainForm;
        /// <summary>
        /// These three flags are computed once in the constructor; reassigning eCardName later
        /// leaves them and cBmp unchanged.
        /// </summary>
        bool                bolIsARoom;
        bool                bolIsAWeapon;
        bool                bolIsASuspect;

      /** Public Vars */
        public classRotatedImage    cBmp            = new classRotatedImage();
        /// <summary>
        /// Start, end, angle, distance, acceleration, step count and initial velocity are all
        /// filled by setAnimationVelocity.
        /// </summary>
        public classAnimationInfo   cAnimationInfo  = new classAnimationInfo();

        public classCard(formClue_2022 mainform, enuCards Name)
        {
            MainForm = mainform;
            eCardName = Name;
            setCardType();
            setImage();
        }

        /// <summary>
        /// Returns the path up to the last backslash, or an empty string when there is none or it
        /// is the first character; findImageFile relies on the empty result to end its upward search.
        /// </summary>
        private string getRootDirectory(string strThisDirectory)
        {
            int intPos = strThisDirectory.LastIndexOf("\\");

            // Because the position must be above zero, a path that starts with its only backslash
            // also yields an empty result.
            if (intPos > 0) return strThisDirectory.Substring(0, intPos);
            else            return "";
        }

        private string findImageFile(string strImageName)
        {
            // Searches the current directory first, then each ancestor in turn. From C:\a\b it
            // tries C:\a\b, then C:\a, then C:. Once getRootDirectory returns empty, it tries a
            // backslash followed by the file name, and then the loop ends.
            string strCurDir    = Directory.GetCurrentDirectory();
            string strFileName  = strImageName + ".rBMP";
            string strFullPath  = strCurDir + "\\" + strFileName;
            bool bolFound       = File.Exists(strFullPath);

            if (bolFound) return strFullPath;
            else
            {
                while (strCurDir.Length > 0)
                {
                    strCurDir = getRootDirectory(strCurDir);
                    strFullPath = strCurDir + "\\" + strFileName;
                    if (File.Exists(strFullPath)) return strFullPath;
                }

                // When nothing is found, the bare name without extension is returned; setImage
                // tests it with File.Exists and then falls through to building the image.
                return strImageName;
            }
        }

        private void setImage()
        {
            string strCurPath   = Directory.GetCurrentDirectory() + "\\" + eCardName.ToString() + ".rbmp";
            // bolNew records whether the current directory lacks a cached copy, so a file found in
            // an ancestor is copied here but a file already here is not rewritten.
            bool bolNew         = false;
            if (!File.Exists(strCurPath)) bolNew = true;

            // A cached card advances the progress bar once here; a rebuilt card advances it four
            // more times below.
            MainForm.advanceProBar();

            string strFoundPath = findImageFile(eCardName.ToString());
            if (File.Exists(strFoundPath))
            {
                cBmp.loadBaseImages(strFoundPath);
                if (bolNew) cBmp.saveBaseImages(strCurPath);
            }
            else
            {
              /** Multiply width and height by dblResized to resize the image. */
                double dblResized   = (.75);
                // Every card is scaled to three quarters of the card back's size so all fronts
                // match; a 200x300 back gives 150x225.
                Size szResized      = new Size((int)((Resources.cardback.Width) * dblResized), (int)((Resources.cardback.Height) * dblResized));

                switch (eCardName)
                {
                    case enuCards.ColMustard:
                        // Each case takes that card's embedded picture, resizes it into a new
                        // bitmap and passes it to createBaseImage.
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectColMustard, szResized));
                        break;
                    case enuCards.ProfPlum:
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectProfPlum, szResized));
                        break;
                    case enuCards.RevGreen:
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectRevGreen, szResized));
                        break;
                    case enuCards.MrsPeacock:
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectMrsPeacock, szResized));
                        break;
                    case enuCards.MissScarlet:
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectMissScarlet, szResized));
                        break;
                    case enuCards.MrsWhite:
                        cBmp.createBaseImage(new Bitmap(Resources.CardSuspectMrsWhite, szResized));
                        break;
                    case enuCards.Knife:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponKnife, szResized));
                        break;
                    case enuCards.Candlestick:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponCandleStick, szResized));
                        break;
                    case enuCards.Revolver:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponRevolver, szResized));
                        break;
                    case enuCards.Rope:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponRope, szResized));
                        break;
                    case enuCards.LeadPipe:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponLeadPipe, szResized));
                        break;
                    case enuCards.Wrench:
                        cBmp.createBaseImage(new Bitmap(Resources.CardWeaponWrench, szResized));
                        break;
                    case enuCards.Hall:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomHall, szResized));
                        break;
                    case enuCards.Lounge:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomLounge, szResized));
                        break;
                    case enuCards.DiningRoom:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomDiningRoom, szResized));
                        break;
                    case enuCards.Kitchen:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomKitchen, szResized));
                        break;
                    case enuCards.BallRoom:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomBallroom, szResized));
                        break;
                    case enuCards.Conservatory:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomConservatory, szResized));
                        break;
                    case enuCards.BilliardRoom:
                        cBmp.createBaseImage(new Bitmap(Resources.CardBilliardRoom, szResized));
                        break;
                    case enuCards.Library:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomLibrary, szResized));
                        break;
                    case enuCards.Study:
                        cBmp.createBaseImage(new Bitmap(Resources.CardRoomStudy, szResized));
                        break;
                    case enuCards.Unknown:
                        cBmp.createBaseImage(new Bitmap(Resources.cardback, szResized));
                        break;
                }

                // Indices 0 to 3 are requested one at a time so the progress bar moves between
                // them; the base images are then written to strCurPath for the next run.
                cBmp.getImage(0);
                MainForm.advanceProBar();

                cBmp.getImage(1);
                MainForm.advanceProBar();

                cBmp.getImage(2);
                MainForm.advanceProBar();

                cBmp.getImage(3);
                MainForm.advanceProBar();

                cBmp.saveBaseImages(strCurPath);
            }
        }

        public void setAnimationVelocity(Point ptStart, Point ptEnd, int intNumSteps)
        {
            cAnimationInfo.ptStart      = ptStart;
            cAnimationInfo.ptEnd        = ptEnd;

            // Angle and straight-line distance come from the offset between the two points; from
            // (0,0) to (30,40) the distance is 50.
            cAnimationInfo.dblTravelAngle   = classMath.arcTan(ptEnd.X - ptStart.X, ptEnd.Y - ptStart.Y);
            cAnimationInfo.dblTravelDistance = Math.Sqrt(Math.Pow((ptEnd.X - ptStart.X), 2) + Math.Pow((ptEnd.Y - ptStart.Y), 2));

            cAnimationInfo.dblTravelAcceleration   = -10.0;
            // The step count is 25 plus a value from 0 to 19, so it ranges from 25 to 44. A
            // NextDouble of 0.4567 gives 456 % 20 = 16, and so 41 steps.
            cAnimationInfo.intMaxSteps = 25 + ((int)(MainForm.rnd.NextDouble() * 1000) % 20);
            // The initial velocity is chosen so that intMaxSteps decrements of 10 bring it exactly
            // to zero; 41 steps gives 410.
            cAnimationInfo.dblTravelInitialVelocity = -cAnimationInfo.intMaxSteps * cAnimationInfo.dblTravelAcceleration;
        }

        /// <summary>
        /// Card order is six suspects (0-5), six weapons (6-11), then rooms from 12 to 20; these
        /// three ranges must match the static eCardIsA... checks and the getECardFrom... offsets.
        /// The card back (Unknown) is none of them and takes _numCardTypes.
        /// </summary>
        private void setCardType()
        {
            // Each branch uses the same Knife, Study and _numCards bounds as the static checks, so
            // eType and the IsA flags always agree.
            int intCard = (int)eCardName;
            if (intCard < (int)enuCards.Knife)
                eType = enuCardType.Suspect;
            else if (intCard < (int)enuCards.Study)
                eType = enuCardType.weapon;
            else if (intCard < (int)enuCards._numCards)
                eType = enuCardType.room;
            else
                eType = enuCardType._numCardTypes;

            SetIsARoom();
            SetIsAWeapon();
            SetIsASuspect();
        }

    /** Properties */
        public bool IsARoom
        {
            get
            {
                return (bolIsARoom);
            }
        }

        private void SetIsARoom()
        {
            bolIsARoom = eCardIsARoom(eCardName);
        }

        public static bool eCardIsARoom(enuCards eCard)
        {
            return ((int)eCard >= (int)enuCards.Study && (int)eCard < (int)enuCards._numCards);
        }

        public bool IsAWeapon
        {
            get
            {
                return (bolIsAWeapon);
            }
        }

        private void SetIsAWeapon()
        {
            bolIsAWeapon = eCardIsAWeapon(eCardName);
        }

        public static bool eCardIsAWeapon(enuCards eCard)
        {
            return ((int)eCard >= (int)enuCards.Knife && ((int)eCard < (int)enuCards.Study));
        }

        public bool IsASuspect
        {
            get
            {
                return (bolIsASuspect);
            }
        }

        private void SetIsASuspect()
        {
            bolIsASuspect = eCardIsASuspect(eCardName);
        }

        public static bool eCardIsASuspect(enuCards eCard)
        {
            return ((int)eCard < (int)enuCards.Knife);
        }

        public static enuCards getECardFromERoom (enuRooms eThisRoom)
        {
            // Room cards start at Study, so enuRooms must list rooms in the same order as the room
            // cards; room value 0 maps to Study.
            return ((enuCards)(((int)eThisRoom) + (int)enuCards.Study));
        }

        public static enuCards getECardFromESuspect(enuSuspects eThisSuspect)
        {
            // This is a plain cast, so each enuSuspects value must equal the matching suspect card
            // value.
            return ((enuCards)eThisSuspect);
        }

        public static enuCards getECardFromEWeapon (enuWeapons eThisWeapon)
        {
            // Weapon values are offset by Knife, the first weapon card.
            return ((enuCards)((int)eThisWeapon + (int)enuCards.Knife));
        }

    }
}
