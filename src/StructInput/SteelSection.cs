/*
 * Holds one parsed steel section and turns its type and ID into the profile string that Make
 * passes to StraightBeam. That string joins a profile table name and a record name with a fixed
 * separator. The offsets, insertion point and label are stored and printed by ToString.
 */
using System.Linq;
using System.Text;

namespace AsCreateStructure
{
    /// <summary>
    /// Section families accepted after TYPE, parsed without regard to case; getProfileName maps
    /// each one to a profile table.
    /// </summary>
    enum STEELSECTYPE
    {
        HEA,
        HEB,
        IPE,
        UPE,
        L,
        L_UNEQUAL,
        SHS,
        RHS,
        CHS
    };

    /// <summary>
    /// Values accepted after INSERTION_POINT.
    /// </summary>
    enum INSERTION_POINT
    {
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        CENTROID,
        SHEAR_CENTER
    }

    class SteelSection
    {
        

        private STEELSECTYPE type;
        private INSERTION_POINT insertionPoint;

        /// <summary>
        /// Record name within the profile table chosen by type, taken as written from the ID entry.
        /// </summary>
        string secID = "";

        double y_offset = 0.0;
        double z_offset = 0.0;

        string material = "";
        string label = "";

        public SteelSection(STEELSECTYPE type, string secID, string material, INSERTION_POINT insertionPoint, double y_offset, double z_offset, string label)
        {
            this.type = type;
            this.secID = secID;
            this.material = material;

            this.insertionPoint = insertionPoint;

            this.y_offset = y_offset;
            this.z_offset = z_offset;

            this.label = label;
        }

        /// <summary>
        /// Builds a multi-line dump with each value between colons, so leading or trailing spaces
        /// in a value stay visible.
        /// </summary>
        public override string ToString()
        {
            StringBuilder returnString = new StringBuilder();

            returnString.AppendFormat("\nSTEEL SECTION LABEL :{0}:", label);
            returnString.AppendFormat("\nTYPE                :{0}:", type);
            returnString.AppendFormat("\nSECTION             :{0}:", secID);
            returnString.AppendFormat("\nMATERIAL            :{0}:", material);
            returnString.AppendFormat("\nINSERTION POINT     :{0}:", insertionPoint);
            returnString.AppendFormat("\nY OFFSET            :{0}:", y_offset);
            returnString.AppendFormat("\nZ OFFSET            :{0}:", z_offset);
            returnString.Append("\nEND SECTION");
            return returnString.ToString();
        }

        public string getProfileName()
        {
            // Fallback kept if type matches none of the cases below.
            string profileName = getPName("IPE  DIN18800-1", "IPE80");


            // Example: type HEB with secID 'HEB200' returns 'HEB  DIN18800-1#@§@#HEB200'. Table
            // names are passed exactly as written, including the double space after HEA, HEB and
            // IPE.
            switch (type)
            {
                case STEELSECTYPE.HEA:
                    profileName = getPName("HEA  DIN18800-1", secID);
                    break;
                case STEELSECTYPE.HEB:
                    profileName = getPName("HEB  DIN18800-1", secID);
                    break;
                case STEELSECTYPE.IPE:
                    profileName = getPName("IPE  DIN18800-1", secID);
                    break;
                case STEELSECTYPE.UPE:
                    profileName = getPName("UPE", secID);
                    break;
                case STEELSECTYPE.L:
                    profileName = getPName("Angle_eq DIN18800-1", secID);
                    break;

                case STEELSECTYPE.L_UNEQUAL:
                    profileName = getPName("Angle_uneq DIN18800-1", secID);
                    break;

                case STEELSECTYPE.SHS:
                    profileName = getPName("RHS_Sections_square_w nach DIN", secID);
                    break;

                case STEELSECTYPE.RHS:
                    profileName = getPName("RHS_Sections_rectang_w nach DIN", secID);
                    break;

                case STEELSECTYPE.CHS:
                    profileName = getPName("Pipe nach DIN", secID);
                    break;



            }

            return profileName;


        }

        private string getPName(string database, string record)
        {
            // Joins table and record with the fixed separator #@§@#.
            return string.Format("{0}#@§@#{1}", database, record);
        }


        public string getMaterial()
        {
            // Returned as written in the MATERIAL entry; empty if the block had none.
            return material;
        }


    }
}
