/*
 * Enumerations for the level at which transactions are posted and for the kinds of database field
 * values, with nullable variants listed separately.
 */
using System;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    #region Enumerations

    public enum PostTransactionLevel
    {
        File,
        ISA,
        ST,
        BillingProvider
    }


    public enum DbFieldKind
    {
        Unknown,
        String,
        Int,
        Double,
        Money,
        DateTime,
        NullableInt,
        NullableDouble,
        NullableMoney,
        NullableDateTime,

    }

    /// <summary>
    /// It has no access modifier, so it is internal to its assembly.
    /// </summary>
    enum DbFieldType
    {
        DbString,
        DbInt32,
        DbInt32Nullable,
        DbDateTime,
        DbDateTimeNullable,
        DbDecimal,
        DbDecimalNullable,
        DbDouble,
        DbDoubleNullable
    }

    #endregion Enumerations
}
