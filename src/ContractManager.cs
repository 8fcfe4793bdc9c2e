/*
 * Holds the contract data that arrives through GlobalData and, with a ten-second coroutine, tears
 * down the farm screen if the NoInternetNeeded flag is still true when the wait ends. GlobalData
 * clears that flag, so data that arrives in time stops the teardown. It then stores the data,
 * hides the loading overlay, re-initializes the farm controller if one exists and runs one car
 * selector update. Last, it recomputes the IsContract flag of every fixed car in the player
 * profile from the contracts in progress.
 */
using System.Collections;
using System.Collections.Generic;
using Farm.Code;
using UnityEngine;

public class ContractManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the component that awakens last replaces any earlier one.
    /// </summary>
    public static ContractManager Instance;
    public ContractsGlobalData ContractData;
    public static bool NoInternetNeeded;
    
    private void Awake()
    {
        Instance = this;
    }

  

    /// <summary>
    /// Must be started with StartCoroutine. The wait uses scaled game time. On timeout the steps
    /// run in this order: hide the overlay, show the error, invoke the back button's click
    /// handlers, then destroy the farm controller's object.
    /// </summary>
    public IEnumerator waitForInternetTimeout()
    {
        Debug.Log("wait start");
        yield return new WaitForSeconds(10f);
        Debug.Log("yield return new WaitForSeconds(10f);");
        if (NoInternetNeeded)
        {
            Debug.Log("wait close");
            LoadingOverlay.Hide();
            
            ErrorPanel.Show(ErrorType.InternetIsRequired);
            UIPanelController.Instance.Back.onClick.Invoke();
            Destroy(FarmController.Instance.gameObject);
        }
        Debug.Log("waitForInternetTimeout() done");
    }
    public void GlobalData(ContractsGlobalData data)
    {
        // Null data leaves the flag and the stored data untouched, so a pending timeout still
        // fires.
        if (data == null) return;
        Debug.Log("if (data == null) return;");
        NoInternetNeeded = false;
        Debug.Log("NoInternetNeeded = false;");
        ContractData = new ContractsGlobalData();
        Debug.Log("ContractData = new ContractsGlobalData();");
        ContractData = data;
        Debug.Log("ContractData = data;");
        LoadingOverlay.Hide();
        Debug.Log("LoadingOverlay.Hide();");
        // Initialize runs before the selector update. Only the first true flag is handled, checked
        // as switch, then skip, then start.
        if (FarmController.Instance != null)
        {
            Debug.Log("if (FarmController.Instance)");
            FarmController.Instance.Initialize(data);
            Debug.Log(" FarmController.Instance.Initialize(data);");
            if (FarmController.Instance.CarSelector.IsSwitch)
            {
                Debug.Log("if (FarmController.Instance.CarSelector.IsSwitch)");
                FarmController.Instance.CarSelector.SwitchUpdate();
                Debug.Log("FarmController.Instance.CarSelector.SwitchUpdate();");
            }
            else if (FarmController.Instance.CarSelector.IsSkip)
            {
                Debug.Log("else if (FarmController.Instance.CarSelector.IsSkip)");
                FarmController.Instance.CarSelector.SkipUpdate(); 
                Debug.Log("FarmController.Instance.CarSelector.SkipUpdate();");
            }
            else if (FarmController.Instance.CarSelector.IsStart)
            {
                Debug.Log("else if (FarmController.Instance.CarSelector.IsStart)");
                FarmController.Instance.CarSelector.StartUpdate(); 
                Debug.Log("FarmController.Instance.CarSelector.StartUpdate();");
            }
        }
        

        // A car is marked as under contract only if an InProgress contract lists its carId. For
        // example, a car with id 5 counts when an InProgress contract holds ids {3, 5}, but not
        // when the only contract with id 5 is in another state.
        foreach (var car in ProfileData.Instance.PlayerData.CarsFixed)
        {
            Debug.Log("foreach (var car in ProfileData.Instance.PlayerData.CarsFixed)");
            var carFound = false;
            Debug.Log("var carFound = false;");
            if (ContractManager.Instance.ContractData.UserData.Contracts != null)
            {
                foreach (var Contracts in ContractManager.Instance.ContractData.UserData.Contracts)
                {
                    Debug.Log("foreach (var Contracts in ContractManager.Instance.ContractData.UserData.Contracts)");
                    if (Contracts._carsIds != null)
                    {
                        Debug.Log("if (Contracts._carsIds != null)");
                        foreach (var carid in Contracts._carsIds)
                        {
                            Debug.Log("foreach (var carid in Contracts._carsIds)");
                            if (Contracts._state == ContractState.InProgress)
                            {
                                Debug.Log("if (Contracts._state == ContractState.InProgress)");
                                if (car.Value.carId == carid)
                                {
                                    Debug.Log("if (car.Value.carId == carid)");
                                    carFound = true;
                                    Debug.Log("carFound = true;");
                                    // Leaves only the id loop. The contract loop keeps going,
                                    // which cannot undo carFound.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Written on every pass, so a car that is no longer in any contract in progress goes
            // back to false. This also happens when Contracts is null.
            car.Value.IsContract = carFound;
            Debug.Log("car.Value.IsContract = carFound;");
        }
    }
}
