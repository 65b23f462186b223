/*
 * Valve record: public ID and Name, integer IDs for type, connection, body material, brand and
 * pipe dimension with matching names, and model, standard and pressure rating text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csValve
    {
        public int ID { get; set; }
        internal int ValveTypeID { get; set; }
        internal int ConnectionTypeID { get; set; }
        internal int BodyMaterialID { get; set; }
        internal int BrandID { get; set; }
        internal int PipeDimensionID { get; set; }

        /// <summary>
        /// Seat, stem spindle and ball material IDs have no name properties here, unlike body
        /// material.
        /// </summary>
        internal int SeatMaterialID { get; set; }
        internal int StemSpindleMaterialID { get; set; }
        internal int BallMaterialID { get; set; }

        public string Name { get; set; }
        internal string Model { get; set; }
        internal string ValveTypeName { get; set; }
        internal string ConnTypeName { get; set; }
        internal string BodyMaterialName { get; set; }
        internal string BrandName { get; set; }
        internal string DimensionName { get; set; }
        internal string StandardName { get; set; }
        internal string PressureNominaleName { get; set; }
    }
}
