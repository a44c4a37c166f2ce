using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Describes screw slot definition (shape, direction, width and length and slot rotation relative to parent parts)
    /// </summary>
    internal class SlotDefinition
    {
        //enumerations

        internal enum ShapeEnum
        {
            None = 0,   //this is not a slot
            Round,      //rounded slot (along/perp to beam)
            Square      //rectangular slot
        }

        internal enum DirectionEnum
        {
            X,          //primary direction is along relative x axis
            Y           //primary direction is along relative y axis
        }


        /// <summary>
        /// Constructor - initializes data from assigned bolt group
        /// </summary>
        /// <param name="boltGroup"></param>
        internal SlotDefinition(BoltGroup boltGroup)
        {
            //determine shape and slot dimensions (depending on normSlottedHole, overSlottedHole)
            double eps = 0.1;
            // When both directions exceed 0.1, the slot is rectangular and both sizes include bolt
            // size and tolerance. Example: BoltSize 20, Tolerance 2, SlottedHoleX 10, SlottedHoleY
            // 6 give Length 32 and HalfWidth 14.
            if (boltGroup.SlottedHoleX > eps && boltGroup.SlottedHoleY > eps)
            {
                //rectangular shape
                this.Shape = ShapeEnum.Square;

                //primary direction X
                this.Direction = DirectionEnum.X;
                this.Length = boltGroup.BoltSize + boltGroup.Tolerance + boltGroup.SlottedHoleX;

                //secondary direction Y (half width to ease future calculations)
                this.HalfWidth = 0.5 * (boltGroup.BoltSize + boltGroup.Tolerance + boltGroup.SlottedHoleY);
            }
            else
            {
                //only one of the directions is slotted - rounded shape
                this.Shape = ShapeEnum.Round;

                // In the rounded case Length is only the slot amount, without bolt size or
                // tolerance. If neither direction exceeds 0.1, Shape is still Round, Direction
                // keeps its default X, and Length stays 0.
                if (boltGroup.SlottedHoleX > eps)
                {
                    //X direction is slotted
                    this.Direction = DirectionEnum.X;
                    this.Length = boltGroup.SlottedHoleX;
                }
                else if (boltGroup.SlottedHoleY > eps)
                {
                    //Y direction is slotted
                    this.Direction = DirectionEnum.Y;
                    this.Length = boltGroup.SlottedHoleY;
                }

                //secondary direction (normally bolt group diameter + tolerance)
                this.HalfWidth = 0.5 * (boltGroup.BoltSize + boltGroup.Tolerance);
            }

            //rotation
            this.Rotation = boltGroup.RotateSlots;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"></param>
        internal SlotDefinition(SlotDefinition other)
        {
            this.Shape = other.Shape;
            this.Direction = other.Direction;
            this.Length = other.Length;
            this.HalfWidth = other.HalfWidth;
            this.Rotation = other.Rotation;
        }


        internal ShapeEnum Shape { get; set; }
        internal DirectionEnum Direction { get; set; }
        internal double Length { get; set; }
        internal double HalfWidth { get; set; }
        internal BoltGroup.BoltRotateSlotsEnum Rotation { get; set; }


        /// <summary>
        /// Adjusts orientation of rectangular slots (for alternating bolts)
        /// </summary>
        /// <param name="i">index of alternating screw to be returned</param>
        internal void Rotate(int i)
        {
            // Rotate changes this instance and toggles, so calling it twice with the same matching
            // index restores the direction. Use a copy for each bolt. A negative odd index gives
            // −1 from % 2, so ODD never switches it.
            if (this.Rotation == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_EVEN)
            {
                if (i % 2 == 0)
                    SwitchDirection();
            }
            else if (this.Rotation == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_ODD)
            {
                if (i % 2 == 1)
                    SwitchDirection();
            }
        }


        /// <summary>
        /// Switch primary slot direction of rectangular slots
        /// </summary>
        private void SwitchDirection()
        {
            if (this.Direction == DirectionEnum.X)
                this.Direction = DirectionEnum.Y;
            else
                this.Direction = DirectionEnum.X;
        }
    } //end of class
}
