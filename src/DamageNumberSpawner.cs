using TMPro;
using UnityEngine;



    /// <summary>
    /// Spawns a damage number (text) over the hit location
    /// </summary>
    public class DamageNumberSpawner : MonoBehaviour
    {
        /// <summary>
        /// The prefab for the damage number
        /// </summary>
        public GameObject damageNumbePrefab;
    
        /// <summary>
        /// Latest damage number spawned
        /// </summary>
        private GameObject latestDamageNumber;
        /// <summary>
        /// Spawns a damage number over latest hit location
        /// </summary>
        /// <param name="damage">The amount displayed in text</param>
        /// <param name="c">The color of the text, indicates hit or headshot</param>
        public void Spawn(float damage, Color c)
        {
            latestDamageNumber = Instantiate(damageNumbePrefab, gameObject.transform);
            latestDamageNumber.GetComponent<TextMeshPro>().text = "" + damage;
            latestDamageNumber.GetComponent<TextMeshPro>().color = c;

        }
    }
