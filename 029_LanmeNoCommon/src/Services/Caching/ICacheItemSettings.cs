/*
 * Absolute and sliding expiration settings for a cache item, set through chainable setters that
 * return the settings.
 */
using System;

namespace LanmeNo.Common.Services.Caching {
    public interface ICacheItemSettings {
        DateTimeOffset AbsoluteExpiration { get; }
        TimeSpan SlidingExpiration { get; }
        ICacheItemSettings SetAbsoluteExpiration(DateTimeOffset absoluteExpiration);
        ICacheItemSettings SetSlidingExpiration(TimeSpan slidingExpiration);
    }
}
