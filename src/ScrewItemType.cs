namespace BIMReview
{
    /// <summary>
    /// Kind of a fastener of the screw database. The values are the database's type codes.
    /// </summary>
    internal enum ScrewItemType
    {
        /// <summary>Not known, e.g. a name the database does not hold.</summary>
        Unknown = 0,

        /// <summary>Bolt with a hexagon head.</summary>
        BoltXOX = 1,

        /// <summary>Bolt with a cup (round) head.</summary>
        BoltCup = 2,

        /// <summary>Bolt with a countersunk head.</summary>
        BoltCSK = 3,

        /// <summary>Stud: a shaft with a head, welded on, so it cuts no hole.</summary>
        Stud = 45,

        /// <summary>Nut.</summary>
        Nut = 101,

        /// <summary>Washer.</summary>
        Washer = 201
    }
}
