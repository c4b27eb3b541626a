using System.Collections.Generic;
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

// 사용한 테이블의 데이터를 담을 클래스
public class JsonManager : MonoBehaviour
{
    // 제이슨 매니저 싱글톤화
    public static JsonManager instance;

    // 키 값(테이블 이름), 하나의 행에 여러개의 열이 존재 할 수 있으므로 리스트, 각각의 딕셔너리(행)
    // 예를들어 : dic_Data["Table_popup"][0] = 딕셔너리
    // 키 값으로 뽑아낸 리스트의 0번째 딕셔너리를 반환해줍니다.
    public Dictionary<string, List<Dictionary<string, string>>> dic_Data;
    
    private void Awake()
    {
        if ( instance == null )
        {
            instance = this;
        }

        // 딕셔너리 생성
        dic_Data = new Dictionary<string, List<Dictionary<string, string>>>(); 
    }

    /// <summary>
    /// Replaces any table already stored under the same resourceName. If the resource is missing or
    /// not a TextAsset, the cast gives null and ToString throws.
    /// </summary>
    public void Load( string resourceName, string[] arrColum)
    {
        //제이슨 문자열 변환 /** 로드한 테이블 가져오기 **/
       var jsonString = (Resources.Load(resourceName) as TextAsset).ToString();

        // 제이슨 데이터 키:값
        JsonData tableJsonData = JsonMapper.ToObject(jsonString);

        // 테이블 데이터를 초기에 넣어줄 리스트
        List<Dictionary<string, string>> listData = new List<Dictionary<string, string>>();

        // 행의 카운트 만큼 for문 돌리고 , for문 돌릴 때 마다 생성된 딕셔너리를 리스트에 쌓아줍니다.
        for (int i=0; i < tableJsonData.Count;i++)
        {
            // Each row becomes one dictionary holding only the requested columns, with every value
            // stored as a string.
            Dictionary<string, string> dicData = new Dictionary<string, string>();
            for (int j = 0; j < arrColum.Length; j++)
            {
                // Add throws if arrColum lists the same column name twice.
                dicData.Add(arrColum[j], tableJsonData[i][arrColum[j]].ToString());
            }
            listData.Add(dicData);
        }

        // 테이블 이름으로 저장
        dic_Data[resourceName] = listData;
    }
}
