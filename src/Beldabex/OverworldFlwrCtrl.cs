/*
 * Drives one overworld flower cluster from planting through growth to harvest. Planting builds a
 * foliage object that holds an OverworldFlwrView, plus one flower object per flower node, then
 * hands the flowers' Animators to the view. The growth fraction comes from StartDate, GrowthTime
 * in minutes and the server clock. UpdateFlowerEntity passes that fraction to the view whenever no
 * phase animation is playing, and after bloom it counts down to random idle animations. FlowerID,
 * StartDate and GrowthTime must be set before Plant, because the factory calls and the fraction
 * read them.
 */
using UnityEngine;
using Alvotia;
using System;
using System.Collections.Generic;
using Alvotia.RestfulService;
using Core.Plugins.ResorceHolder;

namespace Beldabex
{
	public class OverworldFlwrCtrl : MonoBehaviour
	{
		public enum Action
		{
			Plant,
			Harvest,
			Grow,
			Idle
		}

        // Serialized variables
		[SerializeField]
		private FlowerPathCatalog m_flwrPathCat;

        // Protected or Private Variables
		private OverworldFlwrView m_view;
		/// <summary>
		/// Seconds left before the next idle animation; it only counts down once the cluster has
		/// bloomed.
		/// </summary>
		private float m_delayOnIdleAnim;
        private int m_foliageIndex;
        private int m_flwrIndex;

        // Properties
		public string FlowerID{ get; set; }
       
		public bool HasBloomed
		{
			get{ return m_view.GrowthComplete; }
			set
			{
				if (m_view != null)
				{
					m_view.GrowthComplete = value;
				}
			}
		}

		public bool HasFlower
		{
			get{ return m_view != null; }
		}

		public float GrowthTime{ get; set; }
		public Transform ClusterAnchor{ get; set; }
		public DateTime StartDate{ get; set; }

		protected void Awake()
		{
            m_foliageIndex = (int)FoliageEnum.LightGreen;
            m_flwrIndex = (int)FlowerUnlockRankEnum.Rookie;
			// The int overload of Random.Range excludes its maximum, so the first delay is 3, 4 or
			// 5 seconds; later delays are floats from 3 to 6.
			m_delayOnIdleAnim = UnityEngine.Random.Range( 3, 6 );
		}
        
		public void UpdateFlowerEntity()
		{
			if (m_view == null)
			{
				return;
			}

			if (HasBloomed)
			{
				// On idle
                if (m_delayOnIdleAnim <= 0)
				{
					OnFlowerAction (Action.Idle);
				}
				else
				{
					m_delayOnIdleAnim -= Time.deltaTime;
				}
			}
			else if (m_view != null && !string.IsNullOrEmpty (FlowerID) && !m_view.AnimationPlaying )
			{
                // Waiting for AnimationPlaying to clear keeps a phase from being restarted
                // mid-play; the view also ignores a fraction that maps to the phase already
                // active.
                m_view.GrowFlowerCluster(GetFlowerGrowthPCT());
			}
		}

		public void OnFlowerAction( Action action )
		{
			switch( action )
			{
				case Action.Plant:
					PlantFlowerCluster();
					break;
				case Action.Harvest:
					HarvestFlowerCluster();
					break;
				case Action.Idle:
					m_delayOnIdleAnim = UnityEngine.Random.Range(3.0f, 6.0f);
					m_view.PlayIdleAnim();
					break;
                
			}
		}

		private void PlantFlowerCluster()
		{
            // Created with the foliage index, this object is the cluster itself and must carry the
            // OverworldFlwrView.
            Transform t = BeldabexUIFactory.Instance.CreateUI(FlowerID, m_flwrPathCat, m_foliageIndex)
                                            .GetUI().transform;
			m_view = t.GetComponent<OverworldFlwrView>();

			// Without a view the foliage object is destroyed and the flower data reset, so
			// HasFlower stays false.
			if (InitView() == false)
			{
				if (t != null)
				{
					Destroy(t.gameObject);
				}

				return;
			}
            
			// Setup Flower Info
			t.SetParent( ClusterAnchor );
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;

			// Initialize Cluster
			List<Animator> flwrs = new List<Animator>();
            Transform flwrBase = null;

            // One flower is spawned per node, at zero offset with identity rotation, and its
            // Animator is collected in node order for the view's bloom sequence.
            for ( int i = 0; i < m_view.FlowerNodes.Length; i++ )
            {
                
                flwrBase = BeldabexUIFactory.Instance.CreateUI(FlowerID, m_flwrPathCat, m_flwrIndex)
                                           .GetUI().transform;
                flwrBase.SetParent( m_view.FlowerNodes[i] );
                flwrBase.localPosition = Vector3.zero;
                flwrBase.localScale = Vector3.one;
                flwrBase.localRotation = Quaternion.identity;
                flwrs.Add( flwrBase.GetComponent<Animator>() );
            }
			m_view.SetFlowerAnimators( flwrs.ToArray() );
            m_view.GrowFlowerCluster( GetFlowerGrowthPCT() );
		}

		private void HarvestFlowerCluster()
		{
			// Data is cleared before the destroy so that HasBloomed is reset on the still-live
			// view. HasFlower turns false once Unity has destroyed the object, because Unity
			// compares destroyed objects equal to null.
			ClearFlwrData();

			if( m_view != null )
			{
				Destroy(m_view.gameObject);
			}
		}

        public void ForceGrowFlowerCluster()
		{
			HasBloomed = true;
			// A zero GrowthTime makes GetFlowerGrowthPCT return 1, so later updates keep the
			// cluster at full growth.
			GrowthTime = 0;
			m_view.GrowFlowerCluster(1.0f);

			if( GameDataManager.Instance.m_isLocalPlayerMap )
			{
				PlayerManager.Instance.LocalPlayer.MarkComponentDirty(Player.PlayerComponent.World );
			}
		}

        private void OnFlowerGrowthComplete( bool complete )
        {
 
        }

        private float GetFlowerGrowthPCT()
		{
			float pct = 0.0f;
			// A zero or negative GrowthTime counts as fully grown.
			if( GrowthTime <= 0 )
			{
                pct = 1.0f;
			}
			else
			{
                DateTime endDate = StartDate.AddMinutes( (double)GrowthTime );
				// secs holds elapsed minutes, the same unit as GrowthTime; for example, 30 minutes
				// into a 60-minute growth gives 0.5. The result is not clamped: it passes 1 after
				// the end and is negative if StartDate lies in the future, which the view treats
				// as phase one.
				float secs = ( float )( ServiceSession.ServerNow - StartDate ).TotalMinutes;
				pct = secs / (float)GrowthTime;
			}
            return pct;
		}
        
		private bool InitView()
		{
			if( m_view == null )
			{
				ClearFlwrData();
				return false;
			}
			m_view.GrowthAnimationsCompleteEvent += OnFlowerGrowthComplete;
			return true;
		}

		private void ClearFlwrData()
		{
			// Resets to an empty flower whose start is now and whose growth time is zero.
			StartDate = ServiceSession.ServerNow;
			GrowthTime = 0;
			FlowerID = string.Empty;
			HasBloomed = false;
		}
	}
}
