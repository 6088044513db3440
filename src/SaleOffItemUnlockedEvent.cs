/*
 * Game event without data, dispatched by CanvasShopSaleOff after each applied sale purchase.
 */
using GameEvent.Contracts;

public class SaleOffItemUnlockedEvent : IGameEvent
{
    
}
