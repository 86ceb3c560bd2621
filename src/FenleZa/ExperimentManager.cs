/*
 * Singleton that decides which experiment variation this device uses, stores the choice in
 * DeviceData and serves that variation's merged settings. On wake, a device with no stored choice
 * gets a weighted random variation if it is a new user, or the default if not. A cloud value that
 * differs from the stored one then replaces it if the config has that index. The data for the
 * resulting index is loaded into a cache. The cache is rebuilt whenever the stored index changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenleZa
{
    public class ExperimentManager : Singleton<ExperimentManager>
    {
        [SerializeField] ExperimentConfigDB configDB;

        ExperimentData cachedData;
        int cachedDataIndex;

        /// <summary>
        /// The steps run in this order so that a cloud assignment can override the local pick
        /// before the cache is filled.
        /// </summary>
        protected override void Awakened()
        {
            if (!DeviceData.HasValueActiveExperiment)
            {
                if (CommonMethods.IsNewUser())
                {
                    SetRandomExperiment();
                }
                else
                {
                    SetDefaultExperiment();
                }
            }

            TryLoadExperimentFromCloud();

            LoadExperimentDataToCache();
        }

        public Dictionary<string, object> GetExperimentProperty()
        {
            var properties = new Dictionary<string, object>();
            // Reports the variation name, for example "var1_promo", under a single fixed key.
            properties.Add("CRIM_EXP_VAR", GetActiveVariationName());
            return properties;
        }

        // *** PUBLIC

        public ExperimentData GetData()
        {
            return GetCashedExperimentData(GetActiveExperimentIndex());
        }

        public void OnCloudLoaded(int cloudActiveExperiment)
        {
            // Only records the value. It takes effect the next time TryLoadExperimentFromCloud
            // runs.
            DeviceData.ActiveExperimentInCloud = cloudActiveExperiment;
        }
        
        public void TryLoadExperimentFromCloud()
        {
            if (DeviceData.HasValueActiveExperimentInCloud && DeviceData.ActiveExperimentInCloud != DeviceData.ActiveExperiment)
            {
                if (configDB.IsVariationAvailable(DeviceData.ActiveExperimentInCloud))
                {
                    DeviceData.ActiveExperiment = DeviceData.ActiveExperimentInCloud;
                    Debug.Log("ExperimentManager. TryLoadExperimentFromCloud - Loaded: " + DeviceData.ActiveExperimentInCloud);
                }
                else
                {
                    Debug.LogError("ExperimentManager. TryLoadExperimentFromCloud - Experiment not in config - Skipping");
                    // The unknown cloud index is overwritten with the local one, so the mismatch
                    // is not detected again on later runs.
                    DeviceData.ActiveExperimentInCloud = DeviceData.ActiveExperiment;
                }
            }
        }

        // *** PRIVATE

        int GetActiveExperimentIndex()
        {
            return DeviceData.ActiveExperiment;
        }

        void SetRandomExperiment()
        {
            DeviceData.ActiveExperiment = configDB.GetVariationsProbabilities().RandomWithProbability();
            Debug.Log($"ExperimentManager. SetRandomExperiment - Index: {DeviceData.ActiveExperiment}");
        }

        void SetDefaultExperiment()
        {
            DeviceData.ActiveExperiment = configDB.GetDefaultVariationIndex();
            Debug.Log("ExperimentManager. SetDefaultExperiment");
        }

        string GetActiveVariationName()
        {
            return configDB.GetVariationName(GetActiveExperimentIndex());
        }

        void LoadExperimentDataToCache()
        {
            // Called only for its side effect of filling the cache.
            GetData();
        }

        /// <summary>
        /// Rebuilds the data when the active index differs from the cached one, for example after a
        /// cloud value is applied.
        /// </summary>
        ExperimentData GetCashedExperimentData(int index)
        {
            if (cachedData != null && cachedDataIndex == index)
            {
                return cachedData;
            }

            cachedData = configDB.GetExperimentData(index);
            cachedDataIndex = index;

            return cachedData;
        }
    }
}
