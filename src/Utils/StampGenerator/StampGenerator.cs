/*
 * Produces the next login stamp as an 8-byte big-endian counter, one higher than the largest valid
 * stamp stored in AuthLogins.
 */
using Microsoft.EntityFrameworkCore;
using Service.Models.AppDbContext;
using System.Linq.Expressions;

namespace Service.Utils.StampGenerator
{
    public static class StampGenerator
    {
        private static readonly AtomicLong _counter = new(0);
        public static byte[] NextStamp(AppDbContext context)
        {
            long previousStamp = 0;
            // With an empty table, or no 8-byte stamps, the previous stamp is 0 and the first
            // stamp is 1.
            if (context.AuthLogins.Any())
            {
                var stamps = context.AuthLogins.AsNoTracking().Select(x => x.Stamp).ToList();
                previousStamp = stamps.Where(s => s != null && s.Length == sizeof(long)).Select(ToInt64).DefaultIfEmpty(0).Max();
            }

            var nextStamp = previousStamp + 1;
            return ToByteArray(nextStamp);
        }

        private static long ToInt64(byte[]? stamp)
        {
            if (stamp == null || stamp.Length != sizeof(long))
                return 0;

            // Reverses on little-endian machines so the stored bytes are always read as
            // big-endian; for example, seven zero bytes followed by 05 read as 5, and the next
            // stamp is 6.
            return BitConverter.IsLittleEndian
                ? BitConverter.ToInt64(stamp.Reverse().ToArray(), 0)
                : BitConverter.ToInt64(stamp, 0);
        }

        private static byte[] ToByteArray(long value)
        {
            var bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
    /// <summary>
    /// A long counter wrapped so that increments are atomic and reads see the latest value.
    /// </summary>
    public class AtomicLong
    {
        private long _value;

        public AtomicLong(long initialValue = 0) => _value = initialValue;
        public long Increment() => Interlocked.Increment(ref _value);
        public long GetValue() => Volatile.Read(ref _value);
    }
}
