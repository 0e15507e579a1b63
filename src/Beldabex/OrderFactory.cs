using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WELRIVEX;
using Alvotia.Economy;
using Lexic;

namespace Beldabex
{
	/// <summary>
	/// Class used to build an OrderData object.
	/// </summary>
	public class OrderFactory
	{
		/// <summary>
		/// Specifies some information about the flower that will be part of the order entry.
		/// 
		/// This entity is in the flower score domain instead of the order score domain.
		/// </summary>
		public class OrderEntrySpec
		{
			/// <summary>
			/// OrderEntrySpec constructor.
			/// </summary>
			/// <param name="id">Flower id.</param>
			/// <param name="count">The quantity of flower items to be part of the order entry.</param>
			/// <param name="score">The score per flower.</param>
			public OrderEntrySpec(string id, int count, int score)
			{
				m_flowerID = id;
				m_flowerCount = count;
				m_flowerScore = score;
			}

			public int m_flowerCount;
			public int m_flowerScore;
			public string m_flowerID = string.Empty;
		}

		/// <summary>
		/// Specifies some information about the flower that will be part of the order entry.
		/// 
		/// This entity is in the flower score domain instead of the order score domain.
		/// </summary>
		public class OrderEntrySpec_v1
		{
			/// <summary>
			/// Gets or sets the flower count.
			/// </summary>
			public int FlowerCount { get; set; }

			/// <summary>
			/// Gets or sets the weight of the flower.
			/// </summary>
			public float OrderWeight { get; set; }

			/// <summary>
			/// Gets the score range of the flower.
			/// </summary>
			public Range<int> ScoreRangePerFlower { get; set; }
		}

		/// <summary>
		/// Optional; when null, WithRandomTitle leaves the title unchanged.
		/// </summary>
		public Lexic.NameGenerator m_titleGenerator = null;

		/// <summary>
		/// The file that contains the name database for MALE orders.
		/// </summary>
		protected string m_maleNamesFile = "Beldabex.MaleOrderNames";

		/// <summary>
		/// The file that contains the name database for FEMALE orders.
		/// </summary>
		protected string m_femaleNamesFile = "Beldabex.FemaleOrderNames";

		/// <summary>
		/// Used by the budget-based WithFlowers overload so its picks do not depend on
		/// UnityEngine.Random state.
		/// </summary>
		protected System.Random m_random = new System.Random();

		/// <summary>
		/// The data constructed by the factory.
		/// </summary>
		protected OrderData m_constructedData;

		/// <summary>
		/// Whether or not to log stuffs.
		/// </summary>
		public bool m_allowDebug = false;

		/// <summary>
		/// Only created and filled when debug is allowed, so it is null unless m_allowDebug was set
		/// for a run.
		/// </summary>
		private System.Text.StringBuilder sbLog;

		/// <summary>
		/// Reused across calls to avoid allocating; cleared at the start of each use, so concurrent
		/// builds on one factory would share it.
		/// </summary>
		private List<int> sortedQuantities = new List<int>(5);

		/// <summary>
		/// Creates a new OrderData that will be constructed by an instance of OrderFactory.
		/// </summary>
		/// <param name="allowDebug">Specify if debug should be allowed. Default is false.</param>
		/// <returns>Rerturns an instance of OrderFactory the self.</returns>
		public OrderFactory CreateOrder(bool allowDebug = false)
		{
			// Every other builder method works on this new OrderData, so CreateOrder must be
			// called first; calling it again drops the previous order.
			m_allowDebug = allowDebug;
			m_constructedData = new OrderData();
			m_constructedData.m_id = System.Guid.NewGuid().ToString();
			// An index of -1 marks an order that has not been placed in a slot yet.
			m_constructedData.m_index = -1;
			return this;
		}

		/// <summary>
		/// Returns the instance of the constructed order.
		/// </summary>
		/// <returns>Returns the OrderData that was constructed by OrderFactory.</returns>
		public OrderData GetOrder()
		{
			return m_constructedData;
		}

		/// <summary>
		/// Appends the specified title into the order.
		/// </summary>
		/// <param name="title">The title to add as part of the order.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithTitle(string title)
		{
			if (m_constructedData != null)
			{
				m_constructedData.m_title = title;
			}

			return this;
		}

		/// <summary>
		/// Appends a random title to the order.
		/// </summary>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithRandomTitle()
		{
			if (m_constructedData != null && m_titleGenerator != null)
			{
				// The int overload of Random.Range excludes the maximum, so this yields 0 or 1
				// with equal odds.
				int genderRoll = Random.Range(0, 2);
				string fileName = genderRoll == 0 ? m_maleNamesFile : m_femaleNamesFile;

				// Reloading the names file is only done when the gender changes, because LoadFile
				// rebuilds the generator's data.
				if (!fileName.Equals(m_titleGenerator.namesSourceClass))
				{
					m_titleGenerator.namesSourceClass = fileName;
					m_titleGenerator.LoadFile();
				}

				m_constructedData.m_title = m_titleGenerator.GetNextRandomName();
			}

			return this;
		}

		/// <summary>
		/// Appends the specified difficulty into the order.
		/// </summary>
		/// <param name="difficulty">The difficulty to add as part of the order.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithDifficulty(OrderData.Difficulty difficulty)
		{
			if (m_constructedData != null)
			{
				m_constructedData.m_difficulty = difficulty;
			}

			return this;
		}

		/// <summary>
		/// Appends the specified type into the order.
		/// </summary>
		/// <param name="arrangementType">The type to add as part of the order.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithType(ArrangementTypeEntry arrangementType)
		{
			if (m_constructedData != null)
			{
				// A null type stores an empty string, which WithRewards treats as an order without
				// a type.
				m_constructedData.m_type = arrangementType != null ? arrangementType.ID : string.Empty;
			}

			return this;
		}

		/// <summary>
		/// Appends the specified type into the order.
		/// </summary>
		/// <param name="type">The type to add as part of the order.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithType(string type)
		{
			if (m_constructedData != null)
			{
				m_constructedData.m_type = type;
			}

			return this;
		}

		/// <summary>
		/// This function will use the given parameters to add flowers to the constructed order.
		/// </summary>
		/// <param name="scoreRange">Specifies a minimum and maximum value for the order score.</param>
		/// <param name="orderLayout">Specifies how many unique flower types will be included per order and how much quantity of flowers will there be.</param>
		/// <param name="flowerCatalog">A catalog that contains all available flowers.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		[System.Obsolete]
		public OrderFactory WithFlowers(Range<int> scoreRange, OrderLayoutData orderLayout, Catalog<FlowerEntry> flowerCatalog)
		{
			if (m_constructedData != null && orderLayout != null && flowerCatalog != null)
			{
				// The capacity, not the count, carries the unique flower count into
				// ApplyOrderSpecWeights, which adds that many specs.
				List<OrderEntrySpec_v1> orderSpecs = new List<OrderEntrySpec_v1>(orderLayout.m_uniqueFlowerCount);

				//seed the flower score of each order entry with a weight
				ApplyOrderSpecWeights(ref orderSpecs, orderLayout);

				m_constructedData.m_entries.Clear();
				for (int i = 0, iMax = orderSpecs.Count; i < iMax; ++i)
				{
					OrderEntrySpec_v1 spec = orderSpecs[i];

					// Splits the order budget by weight, then per flower. Example: range 100..200,
					// weight 0.4, count 4 gives 10..20 per flower.
					int minFlowerScore = Mathf.RoundToInt((float)scoreRange.Minimum * spec.OrderWeight / spec.FlowerCount);
					int maxFlowerScore = Mathf.RoundToInt((float)scoreRange.Maximum * spec.OrderWeight / spec.FlowerCount);

					spec.ScoreRangePerFlower = new Range<int>(minFlowerScore, maxFlowerScore);
					IEnumerable<KeyValuePair<string, FlowerEntry>> availableFlowers
						= flowerCatalog.Where(flower => flower.Value.Score >= spec.ScoreRangePerFlower.Minimum && flower.Value.Score <= spec.ScoreRangePerFlower.Maximum);

					// ElementAtOrDefault returns a default pair on an empty set, so Value is null
					// and the entry is skipped.
					FlowerEntry pickedFlower = availableFlowers.ElementAtOrDefault(Random.Range(0, availableFlowers.Count())).Value;
					if (pickedFlower != null)
					{
						// Two specs may land on the same flower; their counts are merged into one
						// entry.
						OrderEntry existing = m_constructedData.m_entries.Find(order => order.ItemID == pickedFlower.ID);
						if (existing == null)
						{
							existing = new OrderEntry(pickedFlower.ID, 0, 0);
							m_constructedData.m_entries.Add(existing);
						}

						existing.ItemCount += spec.FlowerCount;
					}
				}
			}

			return this;
		}

		/// <summary>
		/// This function builds order entries by picking a top flower first and then filling up the remaining score budget with cheaper flowers.
		/// </summary>
		/// <param name="orderScore">Max order entry score.</param>
		/// <param name="topFlowerNurf">Defines from which part of the score sorted flowers the top flower is picked.</param>
		/// <param name="flowerCatalog">Catalog of available flowers that may be included in the order.</param>
		/// <returns></returns>
		[System.Obsolete]
		public OrderFactory WithFlowers(int orderScore, float topFlowerNurf, Catalog<FlowerEntry> flowerCatalog)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			if (flowerCatalog == null)
			{
				throw new System.ArgumentNullException("flowerCatalog");
			}

			//prepare arguments
			m_constructedData.m_entries.Clear();
			List<FlowerEntry> flowers = flowerCatalog.Values.ToList();
			flowers.Sort((a, b) => a.Score.CompareTo(b.Score));

			//pick and add the top most flower in the list
			int testRange = Mathf.RoundToInt((flowers.Count - 1) * topFlowerNurf);
			FlowerEntry flower = flowers[Random.Range(testRange, flowers.Count)];
			int topFlowerScore = flower.Score;
			orderScore -= topFlowerScore;

			List<OrderEntry> invalidQuantityEntries = new List<OrderEntry>();
			invalidQuantityEntries.Add(new OrderEntry(flower.ID, 1, flower.Score));
			// Every remaining candidate is cheaper than the top flower, so the loop below only
			// fills the budget beneath it.
			flowers.RemoveAll(flwr => flwr.Score >= topFlowerScore);

			//pick more flowers, one at a time
			bool bExit = false;
			while (bExit == false && flowers.Count > 0)
			{
				int numOrderEntries = invalidQuantityEntries.Count;
				int randomRoll = Random.Range(0, numOrderEntries + 1);
				// Rolling past the last index or having only the top entry forces a new flower, so
				// the top flower alone is never increased here.
				if (randomRoll >= numOrderEntries || invalidQuantityEntries.Count <= 1)
				{
					//create a new order entry object
					FlowerEntry newFlower = flowers[Random.Range(0, flowers.Count)];
					invalidQuantityEntries.Add(new OrderEntry(newFlower.ID, 1, newFlower.Score));
					orderScore -= newFlower.Score;
					flowers.Remove(newFlower);
				}
				else
				{
					//grabbed an existing order entry with invalid quantity
					OrderEntry entry = invalidQuantityEntries[randomRoll];
					entry.ItemCount++;
					orderScore -= entry.ItemScore;
				}

				//check if there's really enough score left in the budget to have one more of flowers to spare
				if (orderScore < topFlowerScore)
				{
					for (int i = 0; i < invalidQuantityEntries.Count; ++i)
					{
						OrderEntry entry = invalidQuantityEntries[i];
						if (entry.ItemScore > orderScore)
						{
							m_constructedData.m_entries.Add(entry);
							// Decrementing i keeps the loop from skipping the element shifted into
							// the removed slot.
							invalidQuantityEntries.RemoveAt(i--);
						}
					}

					if (invalidQuantityEntries.Count <= 0)
					{
						bExit = true;
					}
				}
			}

			//adjust the quantity of each order entry so that we get the final and exact score
			if (orderScore > 0 && flowers.Count > 0)
			{
				IEnumerable<FlowerEntry> availableFlowers
						= flowers.Where(flower_ => flower_.Score <= orderScore);

				FlowerEntry pickedFlower = availableFlowers.ElementAtOrDefault(Random.Range(0, flowers.Count()));
				if (pickedFlower != null)
				{
					// Integer division rounds down, so any leftover below this flower's score
					// stays unspent.
					int quantity = orderScore / pickedFlower.Score;
					m_constructedData.m_entries.Add(new OrderEntry(pickedFlower.ID, quantity, pickedFlower.Score));
				}
			}

			return this;
		}

		/// <summary>
		/// Appends the specified flower to the order.
		/// </summary>
		/// <param name="flower">The flower to add to the order.</param>
		/// <param name="quantity">The quantity of flower to add in the order. Could be negative if removing flowers in the order.</param>
		/// <returns>Returns an instance of OrderFactory itself.</returns>
		public OrderFactory WithFlowers(FlowerEntry flower, int quantity)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			if (flower == null)
			{
				throw new System.ArgumentNullException("flower");
			}

			for (int i = 0; i < m_constructedData.m_entries.Count; ++i)
			{
				// Quantities merge into an existing entry with the same ID, and a negative
				// quantity reduces it.
				if (m_constructedData.m_entries[i].ItemID.Equals(flower.ID))
				{
					m_constructedData.m_entries[i].ItemCount += quantity;
					return this;
				}
			}

			m_constructedData.m_entries.Add(new OrderEntry(flower.ID, quantity, flower.Score));

			return this;
		}

		/// <summary>
		/// This function builds order entries which contains at most the specified <paramref name="maxUniqueItems"/> and a maximum of <paramref name="maxQuantity"/> per order entry.
		/// </summary>
		/// <param name="orderScore">Max order entry score.</param>
		/// <param name="maxUniqueItems">Defines how many unique order entries to build.</param>
		/// <param name="maxQuantity">Defines the maximum quantity per unique order entry.</param>
		/// <param name="requiredFlowers">List of flowers that must all be included in the order while the score budget is satisfied.</param>
		/// <param name="flowers">List of available flowers that may be included in the order.</param>
		/// <returns></returns>
		public OrderFactory WithFlowers(int orderScore, int maxUniqueItems, int maxQuantity, ref List<FlowerEntry> requiredFlowers, ref List<FlowerEntry> flowers)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			if (flowers == null)
			{
				throw new System.ArgumentNullException("flowers");
			}

			//prepare arguments
			m_constructedData.m_entries.Clear();
			// Zero-score flowers are dropped because they would never consume budget. Both lists
			// are passed by ref and the caller's lists are changed.
			flowers.RemoveAll(entry => entry.Score == 0);

			if (requiredFlowers != null)
			{
				requiredFlowers.RemoveAll(entry => entry.Score == 0);
			}

			List<OrderEntry> unfinalizedEntries = new List<OrderEntry>(maxUniqueItems);

			// The capacity equals maxUniqueItems, so this is the number of picks made.
			int maxEntries = unfinalizedEntries.Capacity;
			for (int i = 0; i < maxEntries; ++i)
			{
				FlowerEntry guessedEntry = null;
				if (requiredFlowers != null && requiredFlowers.Count > 0)
				{
					//if we have plant entries that we must take into account
					guessedEntry = requiredFlowers[0];
					// Required flowers are taken in list order and are added even if their score
					// exceeds the remaining budget.
					requiredFlowers.RemoveAt(0);
				}
				else
				{
					//else, just pick one at random
					int flowerCount = flowers.Count;
					if (flowerCount <= 0)
					{
						break;
					}
					int randomIndex = m_random.Next(0, flowerCount);
					guessedEntry = flowers[randomIndex];

					if (guessedEntry.Score > orderScore)
					{
						//remove too high ranking flowers and recount entries
						flowers.RemoveAll(x => x.Score > orderScore);
						// Retries this slot after pruning; the loop ends by the break above once
						// no flower fits.
						--i;
						continue;
					}
				}

				//entries are stored with a quantity of 1, so we deduct the full score immediately
				orderScore -= guessedEntry.Score;

				OrderEntry orderEntry = unfinalizedEntries.Find(x => x.ItemID == guessedEntry.ID);
				if (orderEntry == null)
				{
					unfinalizedEntries.Add(new OrderEntry(guessedEntry.ID, 1, guessedEntry.Score));
				}
				else
				{
					orderEntry.ItemCount++;
				}

				// Removing the pick prevents the same flower from being drawn twice from the
				// random pool.
				flowers.Remove(guessedEntry);
			}

			//finalize the entries by filling them up with available score
			while (unfinalizedEntries.Count > 0)
			{
				int entryIndex = m_random.Next(0, unfinalizedEntries.Count);
				OrderEntry entry = unfinalizedEntries[entryIndex];

				// An entry is finalized once it no longer fits the budget or reaches maxQuantity,
				// so every entry stops and the loop ends.
				if (entry.ItemScore > orderScore || entry.ItemCount >= maxQuantity)
				{
					//finalize this order if entry is larger than the remaining available score
					m_constructedData.m_entries.Add(entry);
					unfinalizedEntries.Remove(entry);
				}
				else
				{
					orderScore -= entry.ItemScore;
					entry.ItemCount++;
				}
			}

			return this;
		}

		/// <summary>
		/// This function builds one order entry per requested quantity, picking flowers whose score fits the remaining score budget.
		/// </summary>
		/// <param name="orderScore">Max order entry score.</param>
		/// <param name="quantities">Defines the quantity of each order entry to build.</param>
		/// <param name="priorityFlowers">List of flowers that are picked before any other flowers while the score budget is satisfied.</param>
		/// <param name="flowers">List of available flowers that may be included in the order.</param>
		/// <returns></returns>
		public OrderFactory WithFlowers(int orderScore, IEnumerable<int> quantities, ref List<FlowerEntry> priorityFlowers, ref List<FlowerEntry> flowers)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			if (quantities == null)
			{
				throw new System.ArgumentNullException("quantities");
			}

			if (flowers == null)
			{
				throw new System.ArgumentNullException("flowerCatalog");
			}

			if (flowers.Count == 0)
			{
				throw new System.Exception("flowerCatalog has no items.");
			}

			int totalSum = 0;
			foreach (int quantity in quantities)
			{
				totalSum += quantity;
			}

			if (totalSum == 0)
			{
				throw new System.ArgumentNullException("quantities", "Total sum of requested quantities is zero.");
			}

			//proceed
			if (m_allowDebug)
			{
				Debug.Log("OrderFactory: Addings flowers to the Order");
				sbLog = new System.Text.StringBuilder();
				sbLog.AppendLine("Details: ");
			}

			sortedQuantities.Clear();
			sortedQuantities.AddRange(quantities);
			// Sorted descending so the largest quantity is filled first while the most budget
			// remains.
			sortedQuantities.Sort();
			sortedQuantities.Reverse();

			if (m_allowDebug)
			{
				string qtyStr = string.Empty;
				for (int i = 0; i < sortedQuantities.Count; ++i)
				{
					if (i > 0)
					{
						qtyStr += ", ";
					}
					qtyStr += sortedQuantities[i].ToString();
				}

				sbLog.AppendLine("Requested Quantities: " + qtyStr);
			}

			//prepare arguments
			List<FlowerEntry> validFlowers = new List<FlowerEntry>();
			List<FlowerEntry> discardedFlowers = new List<FlowerEntry>();

			//sort flowers to make sure they are ordered
			int flowersCount = flowers.Count;
			// Insertion keeps validFlowers ascending by score; equal scores are placed after those
			// already present.
			for (int i = 0; i < flowersCount; ++i)
			{
				FlowerEntry flower = flowers[i];

				if (flower.Score == 0)
				{
					discardedFlowers.Add(flower);
					continue;
				}

				if (validFlowers.Count == 0)
				{
					validFlowers.Add(flower);
					continue;
				}

				int index = 0;

				for (index = 0; index < validFlowers.Count; ++index)
				{
					if (validFlowers[index].Score > flower.Score)
					{
						break;
					}
				}

				validFlowers.Insert(index, flower);
			}

			if (priorityFlowers != null && priorityFlowers.Count > 0)
			{
				// This comparer never returns 0, and Sort expects a comparer that does for equal
				// items.
				priorityFlowers.Sort((a, b) => a.Score < b.Score ? -1 : 1);
			}

			if (m_allowDebug)
			{
				string flowerStr = string.Empty;
				for (int i = 0; i < validFlowers.Count; ++i)
				{
					if (i > 0)
					{
						flowerStr += ", ";
					}

					flowerStr += string.Format("{0} ({1})", validFlowers[i].ID, validFlowers[i].Score);
				}

				sbLog.AppendLine("Flowers sorted by score: " + flowerStr);

				if (discardedFlowers.Count > 0)
				{
					flowerStr = string.Empty;
					for (int i = 0; i < discardedFlowers.Count; ++i)
					{
						if (i > 0)
						{
							flowerStr += ", ";
						}

						flowerStr += string.Format("{0}", discardedFlowers[i].ID);
					}

					sbLog.AppendLine("Flowers discarded because their score is zero: " + flowerStr);
				}
			}

			//calculate how much score to reserve for each flower types
			int minScore = validFlowers.Count > 0 ? validFlowers[0].Score : 0;

			// Holds, for each quantity except the last, the minimum score needed for all later
			// quantities at the cheapest flower. Example: quantities 5,3,2 with minScore 10 give
			// [50,20].
			float[] reservedScoreArray = new float[sortedQuantities.Count - 1];
			float sumScore = 0.0f;

			for (int i = reservedScoreArray.Length - 1; i >= 0; --i)
			{
				int nextIndex = i + 1;
				float reserve = (float)(sortedQuantities[nextIndex]) * (float)minScore;
				sumScore += reserve;
				reservedScoreArray[i] = sumScore;
			}

			//now iterate through each quantity
			float remainingScore = (float)(orderScore);
			for (int qtyIdx = 0; qtyIdx < sortedQuantities.Count; ++qtyIdx)
			{
				int quantity = sortedQuantities[qtyIdx];
				float reservedScore = qtyIdx < reservedScoreArray.Length ? reservedScoreArray[qtyIdx] : 0.0f;
				// The score each flower of this quantity may cost so that the later quantities can
				// still be paid for.
				float targetScore = (remainingScore - reservedScore) / quantity;

				if (m_allowDebug)
				{
					sbLog.AppendLine(string.Format("Type {0}: qty = {1}, remaining score = {2}, reserved score = {3}, target score = {4}", qtyIdx, quantity, remainingScore, reservedScore, targetScore));
				}

				//find out how many options for required and available flowers that we can pick from
				int priorityCount = 0;
				if (priorityFlowers != null)
				{
					for (priorityCount = 0; priorityCount < priorityFlowers.Count; ++priorityCount)
					{
						if (priorityFlowers[priorityCount].Score > targetScore)
						{
							break;
						}
					}
				}

				if (m_allowDebug)
				{
					sbLog.AppendLine(string.Format("Priority flower count = {0}", priorityCount));
				}

				int flowerCount = 0;
				// Valid flowers are only considered when no priority flower fits the target.
				if (priorityCount <= 0)
				{
					for (flowerCount = 0; flowerCount < validFlowers.Count; ++flowerCount)
					{
						if (validFlowers[flowerCount].Score > targetScore)
						{
							break;
						}
					}
				}

				if (m_allowDebug)
				{
					sbLog.AppendLine(string.Format("Valid flower count = {0}", flowerCount));
				}

				//select one flower from the options
				int flowerIndex = -1;
				int priorityIndex = -1;

				if (flowerCount > 0 || priorityCount > 0)
				{
					// Earlier quantities pick at random among the fitting flowers; the last
					// quantity takes the highest fitting score to get as close as possible to the
					// budget.
					if (qtyIdx < (sortedQuantities.Count - 1))
					{
						if (priorityCount > 0)
						{
							//fill in required flowers
							priorityIndex = Random.Range(0, priorityCount);
							if (m_allowDebug && priorityFlowers != null)
							{
								sbLog.AppendLine(string.Format("Picked a random required flower with score less than or equal {0}: {1}", targetScore, priorityFlowers[priorityIndex].ID));
							}
						}
						else
						{
							flowerIndex = Random.Range(0, flowerCount);
							if (m_allowDebug)
							{
								sbLog.AppendLine(string.Format("Picked a random flower with score less than or equal {0}: {1}", targetScore, validFlowers[flowerIndex].ID));
							}
						}
					}
					else
					{
						if (priorityCount > 0)
						{
							priorityIndex = priorityCount - 1;
							if (m_allowDebug)
							{
								sbLog.AppendLine(string.Format("Picked a required flower with the highest score that is less than or equal {0}: {1}", targetScore, priorityFlowers[priorityIndex].ID));
							}
						}
						else
						{
							flowerIndex = flowerCount - 1;
							if (m_allowDebug)
							{
								sbLog.AppendLine(string.Format("Picked the flower with the highest score that is less than or equal {0}: {1}", targetScore, validFlowers[flowerIndex].ID));
							}
						}
					}
				}
				else
				{
					if (priorityCount > 0)
					{
						priorityIndex = 0;
						if (m_allowDebug && priorityFlowers != null)
						{
							sbLog.AppendLine(string.Format("Picked the required flower with the lowest score: {0}", priorityFlowers[priorityIndex].ID));
						}
					}
					else if (validFlowers.Count > 0)
					{
						//no flowers found because we're not getting enough score, pick the lowest score possible
						flowerIndex = 0;

						if (m_allowDebug)
						{
							sbLog.AppendLine(string.Format("Picked the flower with the lowest score: {0}", validFlowers[flowerIndex].ID));
						}
					}
				}

				if (flowerIndex >= 0 || priorityIndex >= 0)
				{
					//actually create the order entry
					bool wasPriority = priorityFlowers != null && priorityIndex >= 0 && priorityIndex < priorityFlowers.Count;
					// Picked priority flowers are removed from the caller's list, so each is used
					// at most once.
					FlowerEntry flowerEntry = wasPriority ? priorityFlowers[priorityIndex] : validFlowers[flowerIndex];
					if (wasPriority)
					{
						priorityFlowers.RemoveAt(priorityIndex);
					}

					bool isDuplicate = false;
					for (int entryIdx = 0; entryIdx < m_constructedData.m_entries.Count; ++entryIdx)
					{
						if (m_constructedData.m_entries[entryIdx].ItemID.Equals(flowerEntry.ID))
						{
							// A flower picked again merges into its entry; the added count keeps
							// the entry's original score.
							m_constructedData.m_entries[entryIdx].ItemCount += quantity;
							isDuplicate = true;
							break;
						}
					}

					if (!isDuplicate)
					{
						OrderEntry newEntry = new OrderEntry(flowerEntry.ID, quantity, flowerEntry.Score);
						m_constructedData.m_entries.Add(newEntry);
					}

					//debit score
					remainingScore -= (float)(flowerEntry.Score * quantity);

					if (m_allowDebug)
					{
						sbLog.AppendLine(string.Format("Score consumed: {0} x {1} = {2}, score remaining: {3}", flowerEntry.Score, quantity, flowerEntry.Score * quantity, remainingScore));
					}
				}
				else if (m_allowDebug)
				{
					sbLog.AppendLine(string.Format("Unable to find a flower with a score of {0} or less.", targetScore));
				}
			}

			if (m_allowDebug)
			{
				Debug.Log(string.Format("Arrangement order generated: target score = {0}, actual score = {1}\n{2}",
										orderScore,
										(orderScore - remainingScore),
										sbLog.ToString()));
			}

			return this;
		}

		/// <summary>
		/// Sets the coin rewards for this arrangement order.
		/// </summary>
		/// <param name="coins">The coins reward for this order.</param>
		/// <returns>The constructed order.</returns>
		public OrderFactory WithCoinRewards(int coins)
		{
			return WithRewards(coins, -1);
		}

		/// <summary>
		/// Sets the experience rewards for this arrangement order.
		/// </summary>
		/// <param name="xp">The experience reward for this order.</param>
		/// <returns>The constructed order.</returns>
		public OrderFactory WithExperienceRewards(int xp)
		{
			return WithRewards(-1, xp);
		}

		/// <summary>
		/// Sets the coins and experience reward for this arrangement order.
		/// </summary>
		/// <param name="coins">The coin reward.</param>
		/// <param name="xp">The experience reward.</param>
		/// <returns>The constructed order.</returns>
		public OrderFactory WithRewards(int coins, int xp)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			// An order without a type stores the given values as is; a negative value leaves that
			// reward unchanged.
			if (string.IsNullOrEmpty(m_constructedData.m_type))
			{
				//this order doesn't appear to be anything special or have a type of any kind
				//just set the rewards we have as-is
				if (coins >= 0)
				{
					m_constructedData.m_rewards["coins"] = coins;
				}

				if (xp >= 0)
				{
					m_constructedData.m_rewards["xp"] = xp;
				}
			}
			else
			{
				ArrangementTypeEntry type = null;
				if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(m_constructedData.m_type, out type))
				{
					//pad coins or xp rewards to represent displayed rewards
					if (coins >= 0)
					{
						// The given amounts are kept as bonus keys, and coins and xp are rebuilt
						// from the flowers' own rewards plus these bonuses.
						m_constructedData.m_rewards["coins_bonus"] = coins;
					}
					if (xp >= 0)
					{
						m_constructedData.m_rewards["xp_bonus"] = xp;
					}

					//we got something, create rewards based on flower scores plus the coins and xp that we've been given
					int constructedCoins = 0;
					int constructedXp = 0;

					for (int i = 0; i < m_constructedData.m_entries.Count; ++i)
					{
						string flowerID = m_constructedData.m_entries[i].ItemID;

						FlowerEntry flowerEntry = null;
						if (BeldabexResources.FlowerCatalogue.TryGetValue(flowerID, out flowerEntry))
						{
							int quantity = m_constructedData.m_entries[i].ItemCount;

							constructedCoins += ArrangementRewardFactory.GetCoinReward(flowerEntry, type) * quantity;
							constructedXp += ArrangementRewardFactory.GetExperienceReward(flowerEntry, type) * quantity;
						}
						else if (m_allowDebug)
						{
							Debug.LogWarning(string.Format("Failed to find Flower with id {0}", flowerID));
						}
					}

					//go ahead and specify the rewards to be part of the final order
					if (coins >= 0)
					{
						m_constructedData.m_rewards["coins"] = constructedCoins + coins;
					}
					if (xp >= 0)
					{
						m_constructedData.m_rewards["xp"] = constructedXp + xp;
					}
				}
				else if (m_allowDebug)
				{
					Debug.LogWarning(string.Format("Failed to find Arrangment Type with id {0}", m_constructedData.m_type));
				}
			}

			return this;
		}

		/// <summary>
		/// Sets the rewards for this order.
		/// This will derive the coin and xp values instead and use it to compose the rewards of the order.
		/// This uses the constructed data's score.
		/// </summary>
		/// <param name="coinRatio">Specifies how much of the rewards must come from coins between 0.0 - many.</param>
		/// <param name="swingRatio">Specifies how much of swing must be applied to the rewards. Range must be between 0.0 - 1.0.
		/// 0.0 means no swing. 1.0 means full swing.</param>
		/// <param name="converter">Used to convert score to coins and xp.</param>
		/// <returns>The constructed order.</returns>
		public OrderFactory WithRewards(float coinRatio, float swingRatio, EconomyConverter converter, bool allowEmptyOrders = false)
		{
			if (m_constructedData == null)
			{
				throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateOrder() before proceeding.");
			}

			float totalScore = m_constructedData.TotalScore;
			// The check only runs when allowEmptyOrders is true, so the throw happens on an empty
			// order only in that case.
			if (allowEmptyOrders && totalScore <= 0.0f)
			{
				throw new System.InvalidOperationException("Constructed data could not compute a final score to create rewards. Please call WithFlowers() before calculating rewards.");
			}

			if (!string.IsNullOrEmpty(m_constructedData.m_type))
			{
				ArrangementTypeEntry arrangementType = null;
				if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(m_constructedData.m_type, out arrangementType))
				{
					// Typed orders found in the catalog use the per-flower path and ignore
					// swingRatio.
					return WithRewards(arrangementType, coinRatio, swingRatio, converter);
				}
				else if (m_allowDebug)
				{
					Debug.LogWarning(string.Format("Failed to find Arrangment Type with id {0}", m_constructedData.m_type));
				}
			}

			float xpRatio = 1.0f - coinRatio;
			// Swing is capped by the smaller share so neither ratio goes below zero. Example:
			// coinRatio 0.7, swingRatio 0.5 gives a swing of ±0.15.
			float swing = Mathf.Min(coinRatio, xpRatio);
			swing *= swingRatio;
			coinRatio += Random.Range(-swing, swing);

			totalScore *= BeldabexResources.OrderConfigs.m_flowerOrderRewardMultiplier;
			float totalCoins = totalScore * coinRatio;
			float totalXp = totalScore - totalCoins;

			m_constructedData.m_rewards["coins"] = Mathf.RoundToInt(converter.PointsToValue("coins", totalCoins));
			m_constructedData.m_rewards["xp"] = Mathf.RoundToInt(converter.PointsToValue("xp", totalXp));

			return this;
		}

		/// <summary>
		/// Sets the rewards for this order.
		/// </summary>
		/// <param name="coinRatio">Specifies how much of the rewards must come from coins between 0.0 - many.</param>
		/// <param name="swingRatio">Specifies how much of swing must be applied to the rewards. Range must be between 0.0 - 1.0.
		/// 0.0 means no swing. 1.0 means full swing.</param>
		/// <param name="converter">Used to convert score to coins and xp.</param>
		/// <returns>The constructed order.</returns>
		private OrderFactory WithRewards(ArrangementTypeEntry arrangementType, float coinRatio, float swingRatio, EconomyConverter converter)
		{
			float xpRatio = 1.0f - coinRatio;

			int coinsFromFlowers = 0;
			int xpFromFlowers = 0;

			float extraCoinsFromArrangement = 0.0f;
			float extraXpFromArrangement = 0.0f;

			for (int entryIdx = 0; entryIdx < m_constructedData.m_entries.Count; ++entryIdx)
			{
				FlowerEntry flowerEntry = null;
				if (!BeldabexResources.FlowerCatalogue.TryGetValue(m_constructedData.m_entries[entryIdx].ItemID, out flowerEntry))
				{
					if (m_allowDebug)
					{
						Debug.LogWarning("Flower ID not found: " + m_constructedData.m_entries[entryIdx].ItemID);
					}

					continue;
				}

				//get the total bonus coins and xp that we received from the flower and scale it from arrangement multiplier
				float totalScore = (float)(flowerEntry.Score * m_constructedData.m_entries[entryIdx].ItemCount);
				totalScore *= arrangementType != null ? arrangementType.RewardMultiplier : 1.0f;
				totalScore *= BeldabexResources.OrderConfigs.m_arrangementOrderRewardMultiplier;

				extraCoinsFromArrangement += converter.PointsToValue("coins", totalScore * coinRatio);
				extraXpFromArrangement += converter.PointsToValue("xp", totalScore * xpRatio);

				//get the total coins and xp that the flower contains since it is already factored in the order's
				//original rewards
				extraCoinsFromArrangement -= ArrangementRewardFactory.GetCoinReward(flowerEntry, arrangementType) * m_constructedData.m_entries[entryIdx].ItemCount;
				extraXpFromArrangement -= ArrangementRewardFactory.GetExperienceReward(flowerEntry, arrangementType) * m_constructedData.m_entries[entryIdx].ItemCount;

				//store for padding
				coinsFromFlowers += ArrangementRewardFactory.GetCoinReward(flowerEntry, arrangementType) * m_constructedData.m_entries[entryIdx].ItemCount;
				xpFromFlowers += ArrangementRewardFactory.GetExperienceReward(flowerEntry, arrangementType) * m_constructedData.m_entries[entryIdx].ItemCount;
			}

			if (extraCoinsFromArrangement < 0.0f && m_allowDebug)
			{
				Debug.LogWarning(string.Format("Bonus coins for arrangement order is less than zero: {0}", extraCoinsFromArrangement));
			}

			if (extraXpFromArrangement < 0.0f && m_allowDebug)
			{
				Debug.LogWarning(string.Format("Bonus experience for arrangement order is less than zero: {0}", extraXpFromArrangement));
			}

			//pass the swing
			float swing = Mathf.Min(coinRatio, xpRatio);
			float swingAmount = Random.Range(-BeldabexResources.OrderConfigs.m_rewardSwing, BeldabexResources.OrderConfigs.m_rewardSwing) * swing;

			// Shifts value between coins and xp; divides by each ratio, so a coinRatio of 0 or 1
			// divides by zero.
			extraCoinsFromArrangement = extraCoinsFromArrangement * (coinRatio + swingAmount) / coinRatio;
			extraXpFromArrangement = extraXpFromArrangement * (xpRatio - swingAmount) / xpRatio;

			//calculate the total rewards
			m_constructedData.m_rewards["coins_bonus"] = Mathf.RoundToInt(extraCoinsFromArrangement);
			m_constructedData.m_rewards["xp_bonus"] = Mathf.RoundToInt(extraXpFromArrangement);

			m_constructedData.m_rewards["coins"] = Mathf.RoundToInt(extraCoinsFromArrangement) + coinsFromFlowers;
			m_constructedData.m_rewards["xp"] = Mathf.RoundToInt(extraXpFromArrangement) + xpFromFlowers;

			return this;
		}

		[System.Obsolete]
		public static void ApplyOrderSpecWeights(ref List<OrderEntrySpec_v1> orderSpecs, OrderLayoutData orderLayout)
		{
			float maxStartPoint = 1.0f;
			// Capacity sets how many specs are created; every spec starts at a weight of 0.1.
			for (int i = 0, iMax = orderSpecs.Capacity; i < iMax; ++i)
			{
				orderSpecs.Add(new OrderEntrySpec_v1());
				maxStartPoint -= 0.1f;
				orderSpecs[i].OrderWeight = 0.1f;

				Range<int> quantityRange = orderLayout.m_quantityRange;
				// The int overload excludes the maximum, so a count equal to
				// m_quantityRange.Maximum never occurs.
				orderSpecs[i].FlowerCount = Random.Range(quantityRange.Minimum, quantityRange.Maximum);
			}

			for (int i = 0, iMax = orderSpecs.Count; i < iMax; ++i)
			{
				// Each spec draws an extra weight from what is left; the first spec takes the rest
				// so the weights sum to 1 when draws stay in range.
				float addend = Random.Range(0.1f, maxStartPoint);
				orderSpecs[i].OrderWeight += addend;
				maxStartPoint -= addend;
			}

			orderSpecs[0].OrderWeight += maxStartPoint;
		}

		public static Catalog<FlowerEntry> GetAvailableFlowers(Player player, Catalog<FlowerEntry> flowerCatalog)
		{
			Catalog<FlowerEntry> availableFlowers = new Catalog<FlowerEntry>();

			BeldabexLevelData levelData = player.Experience.LevelData;
			Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData> playerInventory = player.Resources;

			int count = flowerCatalog.Count;
			foreach (KeyValuePair<string, FlowerEntry> kvp in flowerCatalog)
			{
				string flowerId = kvp.Key;
				// A flower counts as available if the player owns it or the level state has an
				// entry for it.
				if (playerInventory.Contains(flowerId) || levelData.StateData.ContainsKey(flowerId))
				{
					availableFlowers.Add(kvp.Value);
				}
			}

			return availableFlowers;
		}

		public static Range<int> GetScoreRange(OrderScoreBuffers buffers, OrderData.Difficulty difficulty)
		{
			int minScore = 0;
			int maxScore = 0;

			// With no easy score configured, every difficulty gets the range 0..0.
			if (buffers.m_easyScore > 0)
			{
				switch (difficulty)
				{
				case OrderData.Difficulty.Medium:
					minScore = buffers.m_easyScore;
					maxScore = buffers.m_mediumScore;
					break;

				case OrderData.Difficulty.Hard:
					minScore = buffers.m_mediumScore;
					maxScore = buffers.m_hardScore;
					break;

				case OrderData.Difficulty.Easy:
				// Easy and any other value use a single-point range at the easy score.
				default:
					minScore = buffers.m_easyScore;
					maxScore = buffers.m_easyScore;
					break;
				}
			}

			return new Range<int>(minScore, maxScore);
		}

		public static OrderLayoutData GetOrderLayout(OrderConfigs configs)
		{
			OrderLayoutData orderLayout = null;
			if (configs != null)
			{
				int totalLayouts = configs.m_orderTypes.Count;
				if (totalLayouts > 0)
				{
					// The variable is reused as a random index into the list of order types.
					totalLayouts = Random.Range(0, configs.m_orderTypes.Count);
					orderLayout = configs.m_orderTypes[totalLayouts];
				}
			}
			return orderLayout;
		}
	}
}
