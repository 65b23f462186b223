/*
 * Standalone record storing a named byte payload under a Standard and a Type string plus an
 * integer ID; unlike its neighbours, it is not partial and has no object references.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarvaVan
{
    public class Serialized
    {
        public string Standard { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public int ID { get; set; }
    }

}
