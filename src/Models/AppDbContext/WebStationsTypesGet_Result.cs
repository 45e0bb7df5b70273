/*
 * A result row with a nullable id and a name, and no logic.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebStationsTypesGet_Result
    {
        public Nullable<int> ID { get; set; }
        public string Name { get; set; }
    }
}
