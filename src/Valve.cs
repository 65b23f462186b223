/*
 * Record for a valve model with a name, a model string and a binary Data payload. It holds integer
 * fields for connection type, body material, brand and dimension, and nullable ones for type,
 * seat, stem spindle and ball material, standard and pressure rating.
 */
namespace GarvaVan
{
    using System;
    
    public partial class Valve
    {
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Nullable ints let a valve be stored with no type, seat, stem spindle or ball material,
        /// standard or pressure rating set.
        /// </summary>
        public Nullable<int> Type { get; set; }
        public int ConnectionType { get; set; }
        public int BodyMaterial { get; set; }
        public int Brand { get; set; }
        public int Dimension { get; set; }
        public Nullable<int> SeatMaterial { get; set; }
        public Nullable<int> StemSpindleMaterial { get; set; }
        public Nullable<int> BallMaterial { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
        public Nullable<int> StandardID { get; set; }
        public Nullable<int> PressureNominaleID { get; set; }
    
        /// <summary>
        /// The object properties carry a 1 suffix because the int properties already use the names
        /// Brand, ConnectionType and Dimension, and C# forbids two members with one name.
        /// </summary>
        public virtual Brand Brand1 { get; set; }
        public virtual ConnectionType ConnectionType1 { get; set; }
        public virtual Dimension Dimension1 { get; set; }
        /// <summary>
        /// Four HousingMaterial references sit beside four material fields; nothing in this class
        /// links a given reference to a given field.
        /// </summary>
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual HousingMaterial HousingMaterial1 { get; set; }
        public virtual HousingMaterial HousingMaterial2 { get; set; }
        public virtual HousingMaterial HousingMaterial3 { get; set; }
        public virtual ValveType ValveType { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual Standard Standard { get; set; }
    }
}
