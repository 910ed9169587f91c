/*
 * Reads a '#'-delimited text file that describes steel sections, points, lines and line
 * assignments into three shared lists, then creates one straight Advance Steel beam per line
 * inside a single transaction. CreateStruct clears the lists, asks for a file and calls
 * ReadInputFile, which hands each named block to a Read method; Make runs only if every block
 * parsed. Blocks are read in file order and refer to each other by zero-based index, so points
 * must come before the lines that use them, and sections and lines before the additions that
 * assign to them.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Runtime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using CommandFlags = Autodesk.AdvanceSteel.Runtime.CommandFlags;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;


namespace AsCreateStructure
{
    public class CreateStructure
    {
        /// <summary>
        /// An empty separator array makes Split break on whitespace; SELECT_LINES index lists use
        /// it.
        /// </summary>
        char[] null_delimiter = new char[] { };
        /// <summary>
        /// Separates block names from block bodies; the file alternates name, body, name, body.
        /// </summary>
        char[] block_delimiter = new char[] { '#' };
        /// <summary>
        /// Separates the entries within one block body.
        /// </summary>
        char[] prop_delimiter = new char[] { ';' };
        /// <summary>
        /// Used with a count of 2, so an entry splits into key and value at its first space only.
        /// </summary>
        char[] whitesp_delimiter = new char[] { ' ' };

        /// <summary>
        /// Filled by ReadSection, one per STEELSECTION block in file order; SET_PROPERTY indexes it
        /// from zero.
        /// </summary>
        List<SteelSection> sections = new List<SteelSection>();
        /// <summary>
        /// Filled in file order across all POINTS blocks; LINES entries index it from zero.
        /// </summary>
        List<Point3d> points = new List<Point3d>();
        /// <summary>
        /// One entry per LINES entry; ADDTOLINES updates them in place, and Make turns each into a
        /// beam.
        /// </summary>
        List<BeamProperties> beamprops = new List<BeamProperties>();
        /// <summary>
        /// Block names, matched without regard to case against the text before each body.
        /// </summary>
        enum BLOCKDEF
        {
            STEELSECTION,
            POINTS,
            LINES,
            ADDTOLINES
        };

        /// <summary>
        /// Keys inside a STEELSECTION block, where each entry is written as 'KEY value'.
        /// </summary>
        enum STEELSECPARAMS
        {
            TYPE,
            ID,
            MATERIAL,
            LABEL,
            Y_OFFSET,
            Z_OFFSET,
            INSERTION_POINT,
        };

        /// <summary>
        /// Keys inside an ADDTOLINES block; SELECT_LINES sets which beams the following SET_
        /// entries change.
        /// </summary>
        enum ADDTOLINESPARAMS
        {
            SELECT_LINES,
            SET_PROPERTY,
            SET_THETA
        };


        [CommandMethod("ZENDABEX_GROUP", "ZENDABEX_CREATE_STRUCTURE", "ZENDABEX_CREATE_STRUCTURE", CommandFlags.Modal)]
        public void CreateStruct()
        {
            // Cleared first so that a second run of the command does not add to the beams from an
            // earlier file.
            sections.Clear();
            points.Clear();
            beamprops.Clear();

            var openFileDlg = new Autodesk.AutoCAD.Windows.OpenFileDialog(
            "Open Text File",
            null,
            "txt",
            "Open file",
            Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DoNotTransferRemoteFiles);

            var result = openFileDlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Beams are created only when the whole file parsed; a failed read leaves the
                // drawing unchanged.
                if (ReadInputFile(openFileDlg.Filename))
                {
                    Make();
                }

            }

            

            

        }

        private void Make()
        {
            // The document stays locked for all the writes and is unlocked at the end, whether or
            // not the transaction commits.
            DocumentManager.LockCurrentDocument();
            Transaction lTransaction = TransactionManager.StartTransaction();
            try
            {
                for (int i = 0; i < beamprops.Count; i++)
                {
                    BeamProperties curBeamProps = beamprops[i];
                    // Make needs a section assigned by SET_PROPERTY; a beam left without one
                    // throws on the next line, and that aborts the whole run.
                    SteelSection curSS = curBeamProps.steelSection;
                    // Each beam runs from its start point to its end point with the Z axis as its
                    // reference vector; the profile string comes from getProfileName.
                    StraightBeam lBeam = new StraightBeam(curSS.getProfileName(), curBeamProps.start, curBeamProps.end, Vector3d.kZAxis);
                    lBeam.Material = curSS.getMaterial();

                    lBeam.Angle = curBeamProps.theta_deg;
                    lBeam.WriteToDb();

                }

                // One commit covers every beam, so any exception above discards all of them, not
                // only the one that failed.
                lTransaction.Commit();
            }
            catch (System.Exception e)
            {
                lTransaction.Abort();
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(e.Message);
            }

            DocumentManager.UnlockCurrentDocument();
        }

       


        private bool ReadInputFile(string Filename)
        {

            // A missing file returns false without a message, so nothing is built.
            if (!File.Exists(Filename)) { return false; }

            string lText = File.ReadAllText(Filename);
            // Empty entries are dropped, so '##' does not shift the pairing of names and bodies.
            string[] lBlocks = lText.Split(block_delimiter, StringSplitOptions.RemoveEmptyEntries);

            // Steps by two: lBlocks[i] is a block name and lBlocks[i + 1] its body. Example:
            // 'POINTS#0 0 0;1 0 0#LINES#0 1#' splits into four entries, read as POINTS with two
            // points, then LINES with one beam from point 0 to point 1.
            for (int i = 0; i < lBlocks.Length; i = i + 2)
           {
                try
                {
                    // An unknown block name throws here, and a last name with no body throws at
                    // lBlocks[i + 1]; both land in the catch below.
                    switch (lBlocks[i].ToEnum<BLOCKDEF>())
                    {
                        case BLOCKDEF.STEELSECTION:
                            // Each Read method reports its own error and returns false, which
                            // stops reading at once; blocks read before that stay in the lists
                            // until the next run clears them.
                            if (!ReadSection(lBlocks[i + 1])) return false;

                            break;
                        case BLOCKDEF.POINTS:
                            if (!ReadPoints(lBlocks[i + 1])) return false;
                            break;
                        case BLOCKDEF.LINES:
                            if (!ReadLines(lBlocks[i + 1])) return false;
                            break;
                        case BLOCKDEF.ADDTOLINES:
                            if (!ReadAdditions(lBlocks[i + 1])) return false;

                            break;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error at: " + lBlocks[i] + "\n" + ex.Message);
                    return false;
                }

            }

            return true;
       }



        //READ FUNCTIONS
        
        private bool ReadSection(string block)
        {
            try
            {
                // Defaults for keys the block leaves out: an HEA section inserted at the centroid
                // with no offsets.
                string label = "Default Name 1";
                STEELSECTYPE type = STEELSECTYPE.HEA;
                string sec_id = "";
                string material = "";
                INSERTION_POINT insertion_point = INSERTION_POINT.CENTROID;
                double y_offs = 0.0;
                double z_offs = 0.0;


                string[] lines = block.Split(prop_delimiter, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in lines)
                {
                    string t = s.Trim();
                    string[] split;
                    if (string.IsNullOrEmpty(t)) { continue; }
                    // The value keeps any inner spaces, such as in a label; an entry with no space
                    // has no split[1] and throws, which fails the block.
                    split = t.Split(whitesp_delimiter, 2);
                    // Removes the extra spaces between key and value.
                    split[1] = split[1].TrimStart();


                    // An unknown key throws; a key given twice keeps its last value.
                    switch (split[0].ToEnum<STEELSECPARAMS>())
                    {
                        case STEELSECPARAMS.LABEL:
                            label = split[1];
                            break;
                        case STEELSECPARAMS.TYPE:
                            type = split[1].ToEnum<STEELSECTYPE>();
                            break;

                        case STEELSECPARAMS.ID:
                            sec_id = split[1];
                            break;
                        case STEELSECPARAMS.MATERIAL:
                            material = split[1];
                            break;
                        case STEELSECPARAMS.INSERTION_POINT:
                            insertion_point = split[1].ToEnum<INSERTION_POINT>();
                            break;
                        case STEELSECPARAMS.Y_OFFSET:
                            // Invariant culture, so decimals are written with '.' whatever the
                            // system locale.
                            y_offs = double.Parse(split[1], CultureInfo.InvariantCulture);
                            break;
                        case STEELSECPARAMS.Z_OFFSET:
                            z_offs = double.Parse(split[1], CultureInfo.InvariantCulture);
                            break;
                    }


                }

                // Its position in sections is the index that SET_PROPERTY uses.
                SteelSection curSection = new SteelSection(type, sec_id, material, insertion_point, y_offs, z_offs, label);
                sections.Add(curSection);

                return true;
            }
            catch (System.Exception e)
            {
                
                // Errors here go to the command line instead of a message box.
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.WriteMessage(e.Message);
                return false;
            }


        }

        private bool ReadPoints(string block)
        {
            string[] lines = block.Split(prop_delimiter, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                foreach (string s in lines)
                {
                    string t = s.Trim();
                    if (string.IsNullOrEmpty(t)) { continue; }
                    // Split() with no arguments breaks on whitespace; the first three tokens are
                    // x, y and z, and any further tokens are ignored. Two spaces in a row give an
                    // empty token, and parsing it fails.
                    string[] split = t.Split();

                    Point3d lPoint = new Point3d(double.Parse(split[0], CultureInfo.InvariantCulture), double.Parse(split[1], CultureInfo.InvariantCulture), double.Parse(split[2], CultureInfo.InvariantCulture));
                    // Points from several POINTS blocks join one list, so a later block continues
                    // the numbering.
                    points.Add(lPoint);
                }
                return true;
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

        }


        private bool ReadLines(string block)
        {
            string[] lines = block.Split(prop_delimiter, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                foreach (string s in lines)
                {
                    string t = s.Trim();
                    if (string.IsNullOrEmpty(t)) { continue; }
                    // Only the text before the first comma is read; it holds two zero-based point
                    // indices separated by a space.
                    string[] split = t.Split(',');
                    string[] indices = split[0].Split();
                    // An index past the points read so far throws and fails the block, which is
                    // why POINTS must come earlier in the file.
                    Point3d start = points[int.Parse(indices[0])];
                    Point3d end = points[int.Parse(indices[1])];
                    // The beam starts with no section and a theta of 0; ADDTOLINES fills those in.
                    BeamProperties lBP = new BeamProperties(start, end);
                    beamprops.Add(lBP);
                }


              
                return true;
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }


        private bool ReadAdditions(string block)
        {
            // The selection lasts only for this block, so each ADDTOLINES block must select lines
            // before it sets anything; otherwise IndexArr is null and the set throws.
            bool bAllIndexes = false;
            int[] IndexArr = null;

            string[] lines = block.Split(prop_delimiter, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                foreach (string s in lines)
                {
                    string t = s.Trim();
                    if (string.IsNullOrEmpty(t)) { continue; }

                    string[] split = t.Split(whitesp_delimiter, 2);
                    split[1] = split[1].Trim();

                    switch(split[0].ToEnum<ADDTOLINESPARAMS>())
                    {
                        case ADDTOLINESPARAMS.SELECT_LINES:
                            // ALL matches in any case and makes each later set apply to every beam
                            // present at that time.
                            if(string.Equals(split[1], "ALL", StringComparison.OrdinalIgnoreCase))
                            {
                                IndexArr = null;
                                bAllIndexes = true;
                            }

                            else if(split[1].IndexOf(":") > 0)
                            {
                                // Inclusive range 'a:b', so '2:4' gives [2, 3, 4]. IndexOf > 0
                                // sends a leading colon to the list branch. With b = a − 1 the
                                // selection is empty, and a smaller b gives a negative array size,
                                // which throws.
                                string[] indexrange = split[1].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                int start = int.Parse(indexrange[0]);
                                int end = int.Parse(indexrange[1]);

                                IndexArr = new int[end - start + 1];
                                for (int i = start; i <= end; ++i)
                                    IndexArr[i - start] = i;
                                
                                bAllIndexes = false;
                            }

                            else
                            {
                                // Splits on whitespace and drops empty tokens, so '0  3 5' selects
                                // beams 0, 3 and 5.
                                string[] indices = split[1].Split(null_delimiter, StringSplitOptions.RemoveEmptyEntries);
                                IndexArr = new int[indices.Length];
                                for (int i = 0; i < indices.Length; i++)
                                {
                                    IndexArr[i] = int.Parse(indices[i]);
                                }

                                bAllIndexes = false;
                            }

                            
                            break;

                        case ADDTOLINESPARAMS.SET_PROPERTY:
                            // Zero-based index into sections, in the order the STEELSECTION blocks
                            // appeared.
                            int propsInd = int.Parse(split[1]);
                            SteelSection curSteelSection = sections[propsInd];
                            // Every selected beam shares this same SteelSection object.
                            if (bAllIndexes) { foreach (BeamProperties b in beamprops) b.setSection(curSteelSection); }
                            else
                            {
                                // An index past the last beam throws and ends the block; beams set
                                // before the throw keep their new section.
                                for (int i = 0; i < IndexArr.Length; ++i)
                                    beamprops[IndexArr[i]].setSection(curSteelSection);
                                
                            }
                            break;

                        case ADDTOLINESPARAMS.SET_THETA:
                            // Kept as given and copied to StraightBeam.Angle by Make.
                            double newTheta = double.Parse(split[1], CultureInfo.InvariantCulture);
                            if (bAllIndexes)
                            {
                                foreach (BeamProperties b in beamprops) b.setTheta(newTheta);
                            }
                            else
                            {
                                for (int i = 0; i < IndexArr.Length; ++i)
                                    beamprops[IndexArr[i]].setTheta(newTheta);
                            }
                            break;
                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

        }


        /// <summary>
        /// Writes the parsed sections, points and beams to the command line, each group headed by
        /// its count.
        /// </summary>
        private void printInput()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            ed.WriteMessage("\n\nCount sections: " + sections.Count);
            foreach (SteelSection s in sections)
            {
                ed.WriteMessage(s.ToString());
            }


            ed.WriteMessage("\n\nCount points: " + points.Count);
            foreach (Point3d p in points)
            {
                ed.WriteMessage(string.Format("\n{0} {1} {2}", p.x, p.y, p.z));
            }

            ed.WriteMessage("\n\nCount lines: " + beamprops.Count);

            foreach (BeamProperties l in beamprops)
            {
                ed.WriteMessage(l.ToString());
            }


        }


    }

}
