Demo City,2,1
en,English,http://www.maps.example/cab/DemoCity_en.cab,1.0;tw,繁體中文,http://www.maps.example/cab/DemoCity_tw.cab,1.0
T_1Old Town,121.40,25.10,121.60,24.90
Harbour Town,1,2
en,English,http://www.maps.example/cab/Harbour_en.cab,2.1
N_1North Pier,120.20,22.70,120.40,22.50;S_1South Pier,120.20,22.50,120.40,22.30
