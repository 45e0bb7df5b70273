/*
 * Wraps a single nullable int Version, which is null when the row holds no value.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVersionGet_Result
    {
        public Nullable<int> Version { get; set; }
    }
}
