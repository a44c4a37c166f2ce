// The tests check the hole, slot and catalogue rules on internal classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BIMReview.Tests")]
