/*
 * Holds the shared UI text, file-dialog filters and error messages, plus a fixed table that maps a
 * source file name to a suggested palette file name. getSuggestedName lowercases its argument and
 * looks it up in that table, so lookups ignore case as long as every key stays lowercase.
 */
using System;
using System.Collections.Generic;

namespace palgen.domain
{
    public static class ProgramConstants
    {
        public static String PROGRAM_NAME = "C&C95 Stretching Table Generator";
        public static String PROGRAM_CREATOR = "created by Galvavel";
        /// <summary>
        /// Both save prompts end in a space because a file name is appended to them, as frmPalette
        /// does with the opened file's name.
        /// </summary>
        public static String SAVE_STRING = "Save stretching table file for ";
        public static String SAVE_COL_STRING = "Save colour palette file for ";
        public static String ERROR_NO_FILE = "Error: no file opened.";
        /// <summary>
        /// Each filter uses the file-dialog format of description and pattern separated by '|',
        /// offering the specific type first and then All Files.
        /// </summary>
        public static String FILTER_WSA = "C&C WSA file (*.wsa)|*.wsa|All Files|*.*";
        public static String FILTER_CPAL = "C&C colour palette file (*.pal)|*.pal|All Files|*.*";
        public static String FILTER_CPS = "C&C 320x200 image (*.cps)|*.cps|All Files|*.*";
        public static String FILTER_SPAL = "C&C95 stretching table file (*.pal)|*.pal|All Files|*.*";
        public static String ERROR_WSA = "Error reading WSA file";
        public static String ERROR_PAL = "Error reading palette file";
        public static String ERROR_CPS = "Error reading CPS file";

        /// <summary>
        /// Several sources share one target, and keys include .wsa, .pal and .cps names, so the
        /// lookup matches only the exact name and not the type.
        /// </summary>
        private static IDictionary<String, String> SUGGESTED_FILENAMES = new Dictionary<String, String>()
        {
            { "greyerth.wsa",   "map1.pal"      },
            { "e-bwtocl.wsa",   "map_locl.pal"  },
            { "hearth_e.wsa",   "map_gry2.pal"  },
            { "hearth_a.wsa",   "map_gry2.pal"  },
            { "europe.wsa",     "map_prog.pal"  },
            { "africa.wsa",     "map_prob.pal"  },
            { "hbosnia.wsa",    "lastscng.pal"  },
            { "hsafrica.wsa",   "lastscnb.pal"  },
            { "dark_e.pal",     "map_loc2.pal"  },
            { "dark_b.pal",     "map_loc3.pal"  },
            { "dark_sa.pal",    "map_loc4.pal"  },
            { "s-gdiin2.wsa",   "scorpal1.pal"  },
            { "scrscn1.wsa",    "snodpal1.pal"  },
            { "struggle.wsa",   "sides.pal"  },
            { "mltiplyr.wsa",   "multscor.pal"  },
            { "mltsceng.wsa",   "multscor.pal"  },
            { "mltscfre.wsa",   "multscor.pal"  },
            { "mltscger.wsa",   "multscor.pal"  },
            { "satsel.cps",     "satselin.pal"  },
            { "satsel.pal",     "satselin.pal"  }
        };
          
        
        /// <summary>
        /// Expects a bare file name: keys contain no directory part, so a full path never matches.
        /// Null input and unknown names both give null.
        /// </summary>
        public static String getSuggestedName(String filename)
        {
            if (filename == null)
                return null;
            String suggested = null;
            // For example, "Europe.WSA" becomes "europe.wsa" and yields "map_prog.pal".
            if (ProgramConstants.SUGGESTED_FILENAMES.TryGetValue(filename.ToLower(), out suggested))
                return suggested;
            return null;
        }
    }
}
