/*
 * Serializable spin-wheel state: the selected rewards plus a refresh counter that is kept between
 * 0 and 5. InitData sets up a fresh save; before it runs, the reward list is null.
 */
using SpinWheel.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpinData
{
    private int availableRefresh;

    private List<SelectedSpinReward> selectedSpinRewards;

    public int AvailableRefresh
    {
        get => availableRefresh;
    }

    public void InitData()
    {
        selectedSpinRewards = new List<SelectedSpinReward>();
        availableRefresh = 5;
    }

    public List<SelectedSpinReward> SelectedSpinRewards
    {
        set
        {
            // Copies the items into a new list, so later changes to the caller's list leave the
            // stored list unchanged.
            selectedSpinRewards = new List<SelectedSpinReward>();
            foreach (var item in value)
            {
                selectedSpinRewards.Add(item);
            }
        }

        get
        {
            return selectedSpinRewards;
        }
    }

    public void ModifyAvailableRefresh(int value)
    {
        // For example, 4 + 3 clamps to 5, and 1 − 2 clamps to 0.
        availableRefresh = Mathf.Clamp(availableRefresh + value, 0, 5);
    }
}
