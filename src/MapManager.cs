/*
 * Owns the list of deployed sites for one map and keeps WarpList's pads in step with it. Start
 * scatters combatSiteCount random combat sites at spaced random points. Finished sites call
 * RemoveSite; when the last combat site is gone, it adds the core site once if hasCore is set, and
 * otherwise a star gate leading to nextScene. Start, AddSite and RemoveSite end with RefreshSites,
 * which rebuilds every pad.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars {
    public class MapManager : MonoBehaviour {
        /// <summary>
        /// 存储已部署战场
        /// </summary>
        [HideInInspector]
        public List<Site> sites = new List<Site>();
        /// <summary>
        /// 唯一实例
        /// </summary>
        public static MapManager current;
        /// <summary>
        /// 星门预制体
        /// </summary>
        public GameObject starGateSite;
        /// <summary>
        /// 下一个星门的目标，加载场景名称
        /// </summary>
        public string nextScene;
        /// <summary>
        /// 是否生成核心战场
        /// </summary>
        public bool hasCore;
        /// <summary>
        /// 核心预制体
        /// </summary>
        public GameObject coreSite;
        /// <summary>
        /// 普通战场列表
        /// </summary>
        public GameObject[] combatSites;
        /// <summary>
        /// 战场数量
        /// </summary>
        public int combatSiteCount;
        /// <summary>
        /// 遗迹战场列表
        /// </summary>
        public GameObject[] relicSites;
        /// <summary>
        /// 商店战场列表
        /// </summary>
        public GameObject[] shopSites;
        /// <summary>
        /// 地图大小
        /// </summary>
        public Vector2 size;
        /// <summary>
        /// 战场最小距离
        /// </summary>
        public float minDis;
        private WarpList list;
        private bool spawnedCore;
        private void Awake() {
            current = this;
            list = WarpList.current;
        }

        private void Start() {
            // Read again here because Awake order between objects is not fixed, so
            // WarpList.current may still have been unset during this Awake.
            list = WarpList.current;
            for (int i = 0; i < combatSiteCount; i++) {
                SpawnCombatSite();
            }
            RefreshSites();
        }
        /// <summary>
        /// 生成战场
        /// </summary>
        public void SpawnCombatSite() {
            // Adds the site without refreshing pads; the caller must call RefreshSites, as Start
            // does after its loop.
            sites.Add(Instantiate(combatSites[Random.Range(0, combatSites.Length)], GetProperLocation(), Quaternion.identity).GetComponent<Site>());
        }
        public List<CombatSite> GetCombatSites() {
            // Built fresh on each call and holds only sites that are CombatSite or derived from
            // it.
            List<CombatSite> lists = new List<CombatSite>();
            foreach (Site s in sites) {
                CombatSite c;
                if((c = s as CombatSite)!=null)
                    lists.Add(c);
            }
            return lists;
        }
        /// <summary>
        /// Also skips the pad refresh; CombatSite calls RemoveSite right afterwards, which
        /// refreshes.
        /// </summary>
        public void SpawnRelicSite() {
            sites.Add(Instantiate(relicSites[Random.Range(0, relicSites.Length)], GetProperLocation(), Quaternion.identity).GetComponent<Site>());
        }
        /// <summary>
        /// 战场结束时，移除
        /// </summary>
        /// <param name="site"></param>
        public void RemoveSite(Site site) {
            sites.Remove(site);
            // The check runs after removal, so it tells whether the removed site was the last
            // combat site.
            if (GetCombatSites().Count == 0) {
                // The core site is added only once per map; after that, spawnedCore sends later
                // emptyings to the star gate branch.
                if (hasCore && !spawnedCore) {
                    sites.Add(Instantiate(coreSite, GetProperLocation(), Quaternion.identity).GetComponent<Site>());
                    spawnedCore = true;
                    RefreshSites();
                    return;
                } else if (site is CombatSite && starGateSite != null) {
                    StarGateSite starSite = Instantiate(starGateSite, new Vector3(Random.Range(-size.x / 2, size.x / 2), Random.Range(-size.y / 2, size.y / 2), 0), Quaternion.identity).GetComponent<StarGateSite>();
                    sites.Add(starSite);
                    starSite.SetTargetScene(nextScene);
                }
            }
            RefreshSites();
        }
        /// <summary>
        /// 获取可用地点
        /// </summary>
        /// <returns></returns>
        private Vector3 GetProperLocation() {
            // Picks a random point in the map rectangle centred on the origin: size (200,100)
            // gives x from -100 to 100 and y from -50 to 50. The point is rejected if it lies
            // within minDis of any site or of the origin.
            Vector3 v =new Vector3(Random.Range(-size.x / 2, size.x / 2), Random.Range(-size.y / 2, size.y / 2), 0);
            foreach (Site s in sites) {
                if(Vector3.Distance(s.transform.position,v) < minDis) {
                    return GetProperLocation(1);
                }
            }
            // 保证战场不遮挡住飞船
            if (Vector3.Distance(v,Vector3.zero) < minDis) {
                return GetProperLocation(1);
            }
            return v;
        }
        /// <summary>
        /// 回溯查找地点
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private Vector3 GetProperLocation(int count) {
            // Counting the first pick, at most 11 points are tried before the warning and the
            // fallback to the origin.
            if (count > 10) {
                Debug.LogWarning("未找到合适位置");
                return Vector3.zero;
            }
            Vector3 v = new Vector3(Random.Range(-size.x / 2, size.x / 2), Random.Range(-size.y / 2, size.y / 2), 0);
            foreach (Site s in sites) {
                if (Vector3.Distance(s.transform.position, v) < minDis) {
                    return GetProperLocation(count + 1);
                }
            }
            if (Vector3.Distance(v, Vector3.zero) < minDis) {
                return GetProperLocation(count + 1);
            }
            return v;
        }

        public void RefreshSites() {
            // Pads are cleared and rebuilt for every site, so each refresh matches the list
            // exactly.
            list.ClearWarpPad();
            foreach (Site s in sites) {
                list.CreateWarpPad(s);
            }
        }

        public void AddSite(Site site) {
            // There is no duplicate check, so adding the same site twice gives it two entries and
            // two pads.
            sites.Add(site);
            RefreshSites();
        }
    }
}
