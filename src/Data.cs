/*
 * Keeps shared settings in static fields with get/set pairs, and maps a panel model name to its
 * hex command strings. Callers store a region (x, y, w, h), a scale factor, a byte buffer, a
 * button label and a model name. Each setter overwrites the one shared value that every later
 * getter reads. getEpdInit works only from its epd parameter and does not read epdmodel, so
 * callers must pass the name themselves, for example getEpdString(). It returns a ten-slot array
 * with a long concatenated string in slot 0 and a short string in slot 1, and leaves every slot
 * null for an unknown name.
 */
using Android.Widget;
using System;

namespace App2
{
    /// <summary>
    /// Every member is static, so each value exists once per process and there is no instance to
    /// construct; a value set from one place is what every other caller reads.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Starts as ten zero bytes. setEpdArray replaces the reference, so afterwards this field
        /// points at the caller's own array, and later writes the caller makes into that array show
        /// up here.
        /// </summary>
        public static byte[] epdArray = new byte[10];
        /// <summary>
        /// x, y, w and h have no range checks. Zero and negative values are kept as given, and each
        /// one reads as 0 until its setter runs.
        /// </summary>
        public static int x;
        public static int y;
        public static int w;
        public static int h;
        /// <summary>
        /// Holds the selected panel model name. Its starting value matches none of the names in
        /// getEpdInit, so calling getEpdInit before a model is chosen yields no commands.
        /// </summary>
        public static string epdmodel = "Please Select";
        /// <summary>
        /// Label returned by getButtonString until setButtonString stores a different one.
        /// </summary>
        public static string buttonText = "2-Color";
        /// <summary>
        /// Defaults to 0f until setS runs, so a caller that multiplies by getS() before any set
        /// gets zero.
        /// </summary>
        public static float scaling;


        public static int getX()
        {
            return x;
        }
        public static void setX(int x)
        {
            // The parameter has the same name as the field, so the class prefix is needed to reach
            // the static field; a bare x = x would only assign the parameter to itself. The other
            // setters rely on the same prefix.
            Data.x = x;
        }

        public static int getY()
        {
            return y;
        }
        public static void setY(int y)
        {
            Data.y = y;
        }

        public static int getW()
        {
            return w;
        }
        public static void setW(int w)
        {
            Data.w = w;
        }

        public static int getH()
        {
            return h;
        }
        public static void setH(int h)
        {
            Data.h = h;
        }
        /// <summary>
        /// Returns the stored reference itself, not a copy, so writing into the returned array
        /// changes the buffer that every other caller sees.
        /// </summary>
        public static byte[] getEpdArray()
        {
            return Data.epdArray;
        }
        /// <summary>
        /// There is no null or length check. Passing null makes getEpdArray return null, and an
        /// array of any length replaces the ten-byte default.
        /// </summary>
        public static void setEpdArray(byte[] EpdArray)
        {
            Data.epdArray = EpdArray;
            return;
        }

        public static float getS()
        {
            return Data.scaling;
        }

        /// <summary>
        /// Any float is stored as given, including negative values and NaN.
        /// </summary>
        public static void setS(float s)
        {
            Data.scaling = s;
        }

        public static String getEpdString()
        {
            return Data.epdmodel;
        }
        /// <summary>
        /// Stores the model name that getEpdInit later matches against. It must be one of the exact
        /// names listed there, otherwise getEpdInit returns no commands.
        /// </summary>
        public static void setEpdString(string model)
        {
            Data.epdmodel = model;
            return;
        }

        public static String getButtonString()
        {
            return Data.buttonText;
        }
        /// <summary>
        /// Any string, null included, becomes the label that getButtonString returns.
        /// </summary>
        public static void setButtonString(string text)
        {
            Data.buttonText = text;
            return;
        }

        /// <summary>
        /// Compares epd with a fixed list of model names using ordinal, case-sensitive string
        /// equality. Each matching branch joins its named pieces with + into s[0] and puts one
        /// piece into s[1]. For example, "GDEW029T5D" gives an s[0] that begins
        /// "F0DB000068A006012000800128" and s[1] = "F0DA000003F00120", while "gdew029t5d" matches
        /// no branch. The checks are separate ifs rather than else-ifs, but the names are all
        /// distinct, so at most one branch writes.
        /// </summary>
        public static string[] getEpdInit(string epd)
        {
            // Ten slots are allocated, but only indexes 0 and 1 are ever written, and slots 2 to 9
            // stay null. A null epd compares unequal to every literal, so it returns all nulls
            // without throwing.
            string[] s = new string[10];
            if (epd == "GDEW0154T8D")
            {
               string Kind = "A502000A";
                string PWRR = "A40103";
                string PSRI = "F0DB000068";
                string BSTI = "A006022000980098";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102001F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A10461980098";
                string PLL = "A1025097";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F00220";
                // The order of the + operands sets the order of the pieces in s[0], and that order
                // differs from the order of declaration: VDSEL is declared before RESOTRSI but is
                // appended after PLL. This branch joins ten pieces.
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                // s[1] holds only the PWSI piece, kept apart from the s[0] sequence.
                s[1] = PWSI;


                }
            // Same ten-piece order as the branch above. Only the BSTI, RESOTRSI and PWSI values
            // differ.
            if (epd == "GDEW0213T5D")
            {
                string PSRI = "F0DB000068";
                string BSTI = "A0061020006800D4";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102001F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A104616800D4";
                string PLL = "A1025097";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F01020";
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                s[1] = PWSI;
            }
            // Same ten-piece order as the branch above, with its own BSTI, RESOTRSI and PWSI
            // values.
            if (epd == "GDEW029T5D")
            {
                string PSRI = "F0DB000068";
                string BSTI = "A006012000800128";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102001F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A10461800128";
                string PLL = "A1025097";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F00120";
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                s[1] = PWSI;
            }
            // Same ten-piece order. PSRI ends in 69 instead of 68, and RESOTRSI is one byte pair
            // longer than in the branches above.
            if (epd == "GDEW042T2")
            {
                string PSRI = "F0DB000069";
                string BSTI = "A00603200190012C";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102001F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A105610190012C";
                string PLL = "A1025097";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F00320";
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                s[1] = PWSI;
            }
            // The S-suffixed local names change nothing; the concatenation order matches the
            // GDEW0213T5D branch. The BSTIS, VCOMIS, PLLS and PWSIS values differ from that
            // branch, and RESOTRSIS is the same.
            if (epd == "GDEH0213Z19")
            {
                string PSRL = "F0DB000068";
                string BSTIS = "A0061030006800D4";
                string BSTIIS = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMIS = "A102000F";
                string VDSELS = "A10104A40103";
                string RESOTRSIS = "A104616800D4";
                string PLLS = "A1025077";
                string TCONRSIS = "A3021013";
                string TCONRSIIS = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSIS = "F0DA000003F01030";
                s[0] = PSRL + BSTIS + BSTIIS + VCOMIS + RESOTRSIS + PLLS + VDSELS + TCONRSIS + CDII + CDI;
                s[1] = PWSIS;
                }
            // Follows GDEW029T5D in order and RESOTRSI, and differs in BSTI, VCOMI, PLL and PWSI.
            if (epd == "GDEH029Z13")
            {
                string PSRI = "F0DB000068";
                string BSTI = "A006013000800128";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102000F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A10461800128";
                string PLL = "A1025077";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F00130";
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                s[1] = PWSI;
            }
            // Follows GDEW042T2 in order, PSRI and RESOTRSI. It differs in BSTI, VCOMI and PWSI,
            // and unlike the two Z-models above it keeps the PLL value ending in 97.
            if (epd == "GDEH042Z21")
            {
                string PSRI = "F0DB000069";
                string BSTI = "A00603300190012C";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40108A502000AA4010CA502000AA40103";
                string VCOMI = "A102000F";
                string VDSEL = "A10104A40103";
                string RESOTRSI = "A105610190012C";
                string PLL = "A1025097";
                string TCONRSI = "A3021013";
                string TCONRSII = "A3021013";
                string CDII = "A20112A502000AA40103";
                string CDI = "A20102A40103A20207A5";
                string PWSI = "F0DA000003F00330";
                s[0] = PSRI + BSTI + BSTII + VCOMI + RESOTRSI + PLL + VDSEL + TCONRSI + CDII + CDI;
                s[1] = PWSI;
            }
            // Uses a different layout from the branches above. s[0] joins thirteen pieces: VDSELS
            // comes right after VCOMIS, TCONRSIIS is included, and UPDS and DSLPS close the
            // sequence. BSTIIS is also shorter than the BSTII pieces earlier.
            if (epd == "GDEH0154D67")
            {
                string Kinds = "A502000A";
                string PWRRS = "A40102";
                string PSRL = "F0DB000062";
                string BSTIS = "A006122000C800C8";
                string BSTIIS = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMIS = "A10112A40102";
                string VDSELS = "A10401C70001";
                string RESOTRSIS = "A1021101";
                string PLLS = "A103440018A10545C7000000";
                string TCONRSIS = "A1023C05";
                string TCONRSIIS = "A1021880";
                string CDII = "A1024E00A1034FC700";
                string CDI = "A30124";
                string WRAMS = "A3022426";
                string UPDS = "A20222F7A20120A40102";
                string DSLPS = "A2021001A502000A";
                string PWSIS = "F0DA000003F01220";
                s[0] = PSRL + BSTIS + BSTIIS + VCOMIS + VDSELS + RESOTRSIS + PLLS + TCONRSIS + TCONRSIIS + CDII + CDI + UPDS + DSLPS;
                s[1] = PWSIS;
            }
            // Fourteen pieces, with PWMR inserted between TCONRSI and TCONRSII, then CDII, CDI,
            // UPD and DSLP at the end.
            if (epd == "GDEY0213B74")
            {
                string PSRI = "F0DB000067";
                string BSTI = "A0060020007A00FA";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A10401270101";
                string RESOTRSI = "A1021101";
                string PLL = "A10344000FA1054527010000";
                string TCONRSI = "A1023C05";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2701";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00020";
                string PWMR = "A103210080";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + PWMR + TCONRSII + CDII + CDI + UPD + DSLP;
                s[1] = PWSI;
                
            }
            // Same fourteen-piece order as GDEY0213B74. Only BSTI and PWSI differ; VDSEL, PLL and
            // CDII are identical.
            if (epd == "GDEY029T94")
            {
                string PSRI = "F0DB000067";
                string BSTI = "A006012000800128";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A10401270101";
                string RESOTRSI = "A1021101";
                string PLL = "A10344000FA1054527010000";
                string TCONRSI = "A1023C05";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2701";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00120";
                string PWMR = "A103210080";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + PWMR + TCONRSII + CDII + CDI + UPD + DSLP;
                s[1] = PWSI;
            }
            // Thirteen pieces with no PWMR, and WRAM takes the slot after CDII where the two
            // branches above use CDI.
            if (epd == "GDEY042T91")
            {
                string PSRI = "F0DB000063";
                string BSTI = "A00603200190012C";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A104012B0101";
                string RESOTRSI = "A1021101";
                string PLL = "A103440031A105452B010000";
                string TCONRSI = "A1023C01";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2B01";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00320";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + TCONRSII + CDII + WRAM + UPD + DSLP;
                s[1] = PWSI;
            }
            // Same thirteen-piece order as GDEY042T91. Its VDSEL, PLL and CDII values match the
            // GDEH0154D67 branch rather than GDEY042T91.
            if (epd == "GDEH0154Z90")
            {
                string PSRI = "F0DB000063";
                string BSTI = "A006123000C800C8";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A10401C70001";
                string RESOTRSI = "A1021101";
                string PLL = "A103440018A10545C7000000";
                string TCONRSI = "A1023C05";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034FC700";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F01230";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + TCONRSII + CDII + WRAM + UPD + DSLP;
                s[1] = PWSI;
            }
            // Fourteen pieces that combine both variants: PWMR sits after TCONRSI, and WRAM
            // follows CDII in place of CDI.
            if (epd == "GDEH0213Z98")
            {
                string PSRI = "F0DB000068";
                string BSTI = "A0060030007A00FA";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A10401270101";
                string RESOTRSI = "A1021101";
                string PLL = "A10344000FA1054527010000";
                string TCONRSI = "A1023C05";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2701";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00030";
                string PWMR = "A103210080";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + PWMR + TCONRSII + CDII + WRAM + UPD + DSLP;
                s[1] = PWSI;
            }
            // Same fourteen-piece order as GDEH0213Z98. Only BSTI and PWSI differ.
            if (epd == "GDEH029Z92")
            {
                string PSRI = "F0DB000068";
                string BSTI = "A006013000800128";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A10401270101";
                string RESOTRSI = "A1021101";
                string PLL = "A10344000FA1054527010000";
                string TCONRSI = "A1023C05";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2701";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00130";
                string PWMR = "A103210080";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + PWMR + TCONRSII + CDII + WRAM + UPD + DSLP;
                s[1] = PWSI;
            }
            // Same thirteen-piece order as GDEY042T91. Only BSTI and PWSI differ from that branch.
            if (epd == "GDEY042Z98")
            {
                string PSRI = "F0DB000063";
                string BSTI = "A00603300190012C";
                string BSTII = "A4010CA502000AA40108A502000AA4010CA502000AA40102";
                string VCOMI = "A10112A40102";
                string VDSEL = "A104012B0101";
                string RESOTRSI = "A1021101";
                string PLL = "A103440031A105452B010000";
                string TCONRSI = "A1023C01";
                string TCONRSII = "A1021880";
                string CDII = "A1024E00A1034F2B01";
                string CDI = "A30124";
                string WRAM = "A3022426";
                string UPD = "A20222F7A20120A40102";
                string DSLP = "A2021001A502000A";
                string PWSI = "F0DA000003F00330";
                s[0] = PSRI + BSTI + BSTII + VCOMI + VDSEL + RESOTRSI + PLL + TCONRSI + TCONRSII + CDII + WRAM + UPD + DSLP;
                s[1] = PWSI;

            }
            // The array is returned even when no branch matched. In that case s[0] and s[1] are
            // null, so callers must handle null before calling string methods on either one.
            return s;

        }
        

    }
}
