/*
 * Routes one parsed transaction set to the poster for its HIPAA standard: the four 837 variants go
 * to Db837.Post and the two 835 variants to H835.Db835.Post, each with the group ID and database
 * context. A set with an invalid segment position throws before posting, and any other standard is
 * ignored without error.
 */
using System;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.HipaaDataDb.H837; 

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    static class DbTransactionSet
    {
        internal static void PostTS(CST st, HIPAA_STD std, int gsID, Calvirix.Hipaa.App.DbDAL.DbCtx ctx)
        {
            if (st.InvalidSegmentPosition >= 0)
                throw new Exception("Parsing transaction " + st.ControlNumber + " failed.  This transaction is not posted.");
            switch (std)
            {
                case HIPAA_STD.C837X291:
                case HIPAA_STD.C837X222:
                case HIPAA_STD.C837X223:
                case HIPAA_STD.C837X224:
                    // The as cast yields null when HipaaData is not a C837, and that null is
                    // passed on to the poster.
                    Db837.Post( st.HipaaData as Calvirix.Hipaa.Data.H837.C837, gsID, ctx); break; 
                case HIPAA_STD.C835X221:
                case HIPAA_STD.C835X091:
                    H835.Db835.Post(st.HipaaData as Calvirix.Hipaa.Data.H835.C835, gsID, ctx);
                    break;
                default:
                    break; 
            }
        }
    }
}
