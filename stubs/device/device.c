/*
 * device.c - stand-in for the BPA700 device library (device.wtq).
 *
 * The real library and the simulator hardware behind it cannot be had here. This file
 * exports the entry points that PelbeNor/BPA700.cs imports and simulates the cuff pressure
 * with short, plausible test cycles, so the program can run under Mono. Licence and trial
 * checks always refuse. Pressures cross the boundary in the device unit (0 mmHg, 1 kPa).
 */
#include <errno.h>
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef unsigned char BOOL8;    /* [return: MarshalAs(I1)] bool; bool arguments arrive as int32_t */

typedef struct {
    int32_t MethodType;
    double Systolic, Diastolic;
    uint32_t HeartRate;
    double PulseVolume, EnvelopSystolic, EnvelopDiastolic;
} BPCommon;

typedef struct {
    BPCommon Header;
    double SettingPoint2, StartPressure, MeanArterialPressure2, MeanArterialPressure1, EndPressure, SettingPoint1;
    int32_t SystolicRate, MeanAriterialRate1, MeanAriterialRate2, DiastolicRate, OffsetRate;
} BPEnvelope;

typedef struct {
    int32_t UpDown;
    uint32_t TotalPoints;
    float PulseVolume, Slope;
    uint32_t ValleyIndexLength, HeartRate;
    float Systolic, Diastolic, Compensate_zero_pressure, Compensate_amplitude, MeanArterialPressure;
} PPParams;

_Static_assert(sizeof(BPCommon) == 56 && sizeof(BPEnvelope) == 128 && sizeof(PPParams) == 44, "C# layout");

typedef void (*Fn)(void);
typedef void (*ConnectedCb)(int32_t connected);
typedef void (*SamplingCb)(double pressure);
typedef void (*BPCb)(int32_t st, double peak, double inflation, double deflation, double total);
typedef void (*LeakCb)(int32_t st, double wait, double leakage, int32_t calibrationPass);
typedef void (*OverCb)(int32_t st, double wait, double peak, double inflation, double deflation,
                       double total, double overTime, double over10Time);
typedef void (*PlayCb)(int32_t st, double wait);
typedef void (*StaticCb)(int32_t st, double wait, int32_t index);

enum { IDLE, WAIT, BUSY, STABLE, FINISH };
enum { J_BP, J_STATIC, J_LEAK, J_CAL, J_OVER, J_PLAY };

#define TICK 5              /* sampling and model tick, ms (200 Hz); job times count whole ms */
#define DT (TICK / 1000.0)  /* the tick in s */
#define KPA 0.13332237      /* kPa per mmHg */
#define PUMP 50.0           /* pump rate, mmHg/s (half in neonatal mode) */
#define DEFL 10.0           /* monitor deflation, mmHg/s (6 in neonatal mode) */
#define DUMP 100.0          /* dump and vent rate, mmHg/s */
#define FIRST 1.0           /* s before the first monitor cycle */
#define GAP 3.0             /* s between monitor cycles */
#define LEAK_DEV 0.5        /* internal leak, mmHg/min */
#define LEAK_DUT 1.5        /* leak of the simulated device under test, mmHg/min */
#define CAL_TIME 10         /* calibration hold, s */
#define MAXSEQ 16
#define MAXTAB 4096

#define LOCK pthread_mutex_lock(&mu)
#define UNLOCK pthread_mutex_unlock(&mu)

typedef struct {
    int type, infl, port1, port2, time, size;
    double v[3];
    BPCommon bp;
    double *p;
    unsigned char *chk;
} Seq;

typedef struct {
    int id, kind, u, adult, n, time, infl, pulse, en, eu;
    long t;                     /* job time, ms */
    double k, next, p;          /* mmHg -> unit factor, next wake-up, base pressure */
    Fn cb;
    double target, cal, fs, S, D, hr, pv;
    double *v, *ex, *ey;        /* targets or play trace; pulse envelope (pressure, %) */
    unsigned char *chk;
    double peak, th1, th2;                                      /* measured on the trace */
    long tpeak, tup, tdown, over1, over2;                       /* the same, ms */
} Job;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static int g_unit, g_adult = 1, g_500ml, g_main_mode;
static double g_cal = LEAK_DEV;                 /* calibration rate, mmHg/min */
static int g_port[8], g_port_set[8];
static ConnectedCb g_conn_cb;
static SamplingCb g_samp_cb;
static int g_conn_gen, g_samp_gen;
static int g_run, g_active, g_owned, g_pu;      /* run id, a test runs, a job drives g_p, unit of g_p */
static double g_p, g_vent_t0;
static double *g_tx, *g_ty;                     /* envelope table from BPASetEnvelopeRawData */
static int g_tn, g_tu;
static BPEnvelope g_tenv;
static Seq g_seq[MAXSEQ];
static int g_nseq;

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec * 1e-9;
}

static void sleep_until(double t)
{
    struct timespec ts = { (time_t)t, (long)((t - (time_t)t) * 1e9) };
    while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &ts, NULL) == EINTR)
        ;
}

static double kf(int u) { return u ? KPA : 1.0; }      /* mmHg -> unit u */

static double conv(double p, int from, int to) { return from == to ? p : p / kf(from) * kf(to); }

static double cur_p(void)                       /* lock held; in unit g_pu */
{
    double p = g_owned ? g_p : g_p - DUMP * kf(g_pu) * (now() - g_vent_t0);
    return p > 0 ? p : 0;
}

static void release(void)                       /* lock held; the cuff vents from here */
{
    g_p = cur_p(); g_owned = 0; g_vent_t0 = now();
}

static int spawn(void *(*fn)(void *), void *arg)
{
    pthread_t t;
    if (pthread_create(&t, NULL, fn, arg)) return 0;
    pthread_detach(t);
    return 1;
}

static double interp(const double *x, const double *y, int n, double v)
{
    int i;
    if (n < 2 || v < x[0] || v > x[n - 1]) return 0;
    for (i = 1; i < n - 1 && v > x[i]; i++)
        ;
    return x[i] > x[i - 1] ? y[i - 1] + (y[i] - y[i - 1]) * (v - x[i - 1]) / (x[i] - x[i - 1]) : y[i];
}

/* The 8 control points of an envelope (pressure, pulse %), sorted by pressure. */
static void env_points(const BPEnvelope *e, double *x, double *y)
{
    double px[8] = { e->SettingPoint1, e->EndPressure, e->Header.Diastolic, e->MeanArterialPressure1,
                     e->MeanArterialPressure2, e->Header.Systolic, e->StartPressure, e->SettingPoint2 };
    double py[8] = { 0, e->OffsetRate, e->DiastolicRate, e->MeanAriterialRate1,
                     e->MeanAriterialRate2, e->SystolicRate, e->OffsetRate, 0 };
    int i, k;
    for (i = 0; i < 8; i++) {
        for (k = i; k > 0 && px[i] < x[k - 1]; k--) {
            x[k] = x[k - 1]; y[k] = y[k - 1];
        }
        x[k] = px[i]; y[k] = py[i];
    }
}

/* The program's default envelope (120/80: 51, 71, 80, 93, 97, 120, 136, 156) scaled to S/D. */
static void env_default(BPEnvelope *e, double S, double D)
{
    double k = (S - D) / 40, m = D + (S - D) / 3;
    memset(e, 0, sizeof *e);
    e->SettingPoint1 = D - 29 * k; e->EndPressure = D - 9 * k; e->Header.Diastolic = D;
    e->MeanArterialPressure1 = m; e->MeanArterialPressure2 = m + 4 * k; e->Header.Systolic = S;
    e->StartPressure = S + 16 * k; e->SettingPoint2 = S + 36 * k; e->OffsetRate = 15;
    e->DiastolicRate = 45; e->MeanAriterialRate1 = 100; e->MeanAriterialRate2 = 97; e->SystolicRate = 53;
}

/* ---- test jobs: one detached thread per run, stepping the cuff pressure every DT ---- */

static int alive(Job *j)
{
    int ok;
    LOCK; ok = j->id == g_run; UNLOCK;
    return ok;
}

/* Status callbacks run without the lock and only while the run has not been stopped. */
#define EMIT(j, T, ...) do { if ((j)->cb && alive(j)) ((T)(j)->cb)(__VA_ARGS__); } while (0)

static void done(Job *j)                        /* the run ends; the cuff vents */
{
    LOCK;
    if (j->id == g_run) {
        g_active = 0;
        release();
    }
    UNLOCK;
}

static double seconds(long ms) { return ms / 1000.0; }

static double pulse(Job *j, double p)
{
    double s = sin(2 * M_PI * j->hr / 60 * seconds(j->t));
    double e = interp(j->ex, j->ey, j->en, conv(p, j->u, j->eu));
    return s > 0 ? 2.5 * j->pv * e / 100 * j->k * s * s : 0;
}

static int step(Job *j, double base)            /* one tick at this pressure; 0 once stopped */
{
    double p = base + (j->pulse ? pulse(j, base) : 0), t;
    int ok;
    LOCK;
    if ((ok = j->id == g_run)) g_p = p;
    UNLOCK;
    if (!ok) return 0;
    if (p > j->peak) {
        j->peak = p; j->tpeak = j->t; j->tdown = -1;
    }
    if (p >= j->th1) {
        if (j->tup < 0) j->tup = j->t;
        j->over1 += TICK;
    } else if (j->tup >= 0 && j->tdown < 0) {
        j->tdown = j->t;
    }
    if (p >= j->th2) j->over2 += TICK;
    j->t += TICK; j->next += DT;
    if (j->next < (t = now()) - 0.1) j->next = t;
    sleep_until(j->next);
    return 1;
}

static int ramp(Job *j, double to, double rate)        /* rate in mmHg/s */
{
    double d = rate * j->k * DT;
    while (j->p != to) {
        j->p = fabs(to - j->p) <= d ? to : j->p + (to > j->p ? d : -d);
        if (!step(j, j->p)) return 0;
    }
    return 1;
}

static int hold(Job *j, double secs, double drift)     /* drift in mmHg/s */
{
    double p0 = j->p;
    long i, n = lround(secs / DT);
    for (i = 1; i <= n; i++) {
        j->p = p0 + drift * j->k * i * DT;
        if (!step(j, j->p)) return 0;
    }
    return 1;
}

/* One oscillometric monitor cycle: inflate above systolic, deflate past diastolic, dump. The cuff,
   pulses included, stays within the monitor's limit (300 mmHg adult, 150 neonatal). */
static int cycle(Job *j, long *t0, long *t1)
{
    double top = fmin(j->S + 30 * j->k, ((j->adult ? 300 : 150) - 2.5 * j->pv) * j->k);
    double stop = fmax(j->D - 15 * j->k, 0);
    *t0 = j->t; j->peak = -HUGE_VAL; j->pulse = 1;
    if (!ramp(j, top, j->adult ? PUMP : PUMP / 2) || !ramp(j, stop, j->adult ? DEFL : 6) || !ramp(j, 0, DUMP))
        return 0;
    j->pulse = 0; *t1 = j->t;
    return 1;
}

static void run_bp(Job *j)
{
    long t0, t1;
    if (!ramp(j, 0, DUMP) || !hold(j, FIRST, 0)) return;
    for (;;) {
        EMIT(j, BPCb, BUSY, 0, 0, 0, 0);
        if (!cycle(j, &t0, &t1)) return;
        EMIT(j, BPCb, FINISH, j->peak, seconds(j->tpeak - t0), seconds(t1 - j->tpeak), seconds(t1 - t0));
        if (!hold(j, GAP, 0)) return;
    }
}

static void run_static(Job *j)
{
    int i, s, last = -1;
    long t0, t1;
    for (i = 0; i < j->n; i++) {
        if (!j->chk[i]) continue;
        last = i;
        EMIT(j, StaticCb, BUSY, 0, i);
        if (!ramp(j, j->v[i], PUMP) || !hold(j, 1, 0)) return;
        EMIT(j, StaticCb, STABLE, 0, i);
        for (s = j->time; s >= 0; s--) {
            EMIT(j, StaticCb, WAIT, s, i);
            if (s && !hold(j, 1, 0)) return;
        }
    }
    if (last < 0) {     /* no step enabled: passive recording of a monitor inflating the cuff */
        if (!hold(j, FIRST, 0) || !cycle(j, &t0, &t1)) return;
        last = 0;
    }
    done(j);
    EMIT(j, StaticCb, FINISH, 0, last);
}

static void run_leak(Job *j)
{
    int cal = j->kind == J_CAL, s, fail = 0;
    double p0, r;
    EMIT(j, LeakCb, BUSY, 0, 0, 0);
    if (!ramp(j, j->target, PUMP) || !hold(j, 2, 0)) return;
    p0 = j->p;
    for (s = j->time; s >= 0; s--) {
        EMIT(j, LeakCb, WAIT, s, 0, 0);
        if (s && !hold(j, 1, -(LEAK_DEV + (cal ? 0 : LEAK_DUT)) / 60)) return;
    }
    r = round((p0 - j->p) * 60 / j->time * 1e6) / 1e6;       /* measured drop, unit/min */
    if (!cal) {
        r = fmax(0, r - j->cal);
    } else if (!(fail = !(r >= 0 && r <= 100 * j->k))) {
        LOCK; g_cal = r / j->k; UNLOCK;
    }
    done(j);
    EMIT(j, LeakCb, FINISH, 0, r, fail);
}

static void run_over(Job *j)
{
    long t0, t1, infl = 0, defl = 0;
    int s;
    if (j->infl) {
        EMIT(j, OverCb, BUSY, 0, 0, 0, 0, 0, 0, 0);
        if (!ramp(j, j->target, PUMP) || !hold(j, 1, 0) || !ramp(j, 0, DUMP)) return;
    } else {            /* the device under test inflates: one monitor cycle */
        for (s = 3; s > 0; s--) {
            EMIT(j, OverCb, WAIT, s, 0, 0, 0, 0, 0, 0);
            if (!hold(j, 1, 0)) return;
        }
        EMIT(j, OverCb, BUSY, 0, 0, 0, 0, 0, 0, 0);
        if (!cycle(j, &t0, &t1)) return;
    }
    if (j->tup >= 0) {
        infl = j->tpeak - j->tup;
        defl = (j->tdown < 0 ? j->t : j->tdown) - j->tpeak;
    }
    done(j);
    EMIT(j, OverCb, FINISH, 0, j->peak, seconds(infl), seconds(defl), seconds(infl + defl), seconds(j->over2), seconds(j->over1));
}

static void run_play(Job *j)
{
    double x;
    long i, t0;
    EMIT(j, PlayCb, BUSY, 0);
    if (!ramp(j, j->v[0], PUMP)) return;
    for (t0 = j->t; (i = (long)(x = seconds(j->t - t0) * j->fs)) < j->n - 1;) {
        j->p = j->v[i] + (j->v[i + 1] - j->v[i]) * (x - i);
        if (!step(j, j->p)) return;
    }
    done(j);
    EMIT(j, PlayCb, FINISH, 0);
}

static void job_free(Job *j)
{
    free(j->v); free(j->chk); free(j->ex); free(j->ey); free(j);
}

static void *job_main(void *arg)
{
    Job *j = arg;
    if (step(j, j->p)) {
        switch (j->kind) {
        case J_BP: run_bp(j); break;
        case J_STATIC: run_static(j); break;
        case J_LEAK: case J_CAL: run_leak(j); break;
        case J_OVER: run_over(j); break;
        case J_PLAY: run_play(j); break;
        }
    }
    done(j);
    job_free(j);
    return NULL;
}

static Job *job_new(int kind, Fn cb, int u)    /* u < 0: the device unit */
{
    Job *j = calloc(1, sizeof *j);
    if (!j) return NULL;
    j->kind = kind; j->cb = cb; j->th1 = j->th2 = HUGE_VAL;
    j->tup = j->tdown = -1; j->peak = -HUGE_VAL;
    LOCK; j->u = u < 0 ? g_unit : u; j->adult = g_adult; UNLOCK;
    j->k = kf(j->u);
    return j;
}

/* Monitor settings of a job; the pulse envelope is the stored table (Linear only) or e's points. */
static void monitor(Job *j, double S, double D, double hr, double pv, const BPEnvelope *e)
{
    BPEnvelope d;
    int n, table;
    j->S = S; j->D = D; j->hr = hr; j->pv = pv;
    if (!e) env_default(&d, S, D);
    LOCK;
    table = e && g_tn > 0;
    n = table ? g_tn : 8;
    j->ex = malloc(n * sizeof(double)); j->ey = malloc(n * sizeof(double));
    if (j->ex && j->ey) {
        if (table) {
            memcpy(j->ex, g_tx, n * sizeof(double)); memcpy(j->ey, g_ty, n * sizeof(double));
        } else {
            env_points(e ? e : &d, j->ex, j->ey);
        }
        j->eu = table ? g_tu : j->u;
        j->en = n;
    }
    UNLOCK;
}

static void monitor_default(Job *j)            /* a 120/80 adult monitor for passive cycles */
{
    monitor(j, 120 * j->k, 80 * j->k, 80, 1.1, NULL);
}

static BOOL8 job_start(Job *j)
{
    int ok;
    LOCK;
    if ((ok = !g_active)) {
        j->p = conv(cur_p(), g_pu, j->u); g_p = j->p; g_pu = j->u;
        g_owned = g_active = 1; j->id = ++g_run; j->next = now();
    }
    UNLOCK;
    if (ok && !spawn(job_main, j)) {
        done(j);
        ok = 0;
    }
    if (!ok) job_free(j);
    return ok;
}

/* ---- connection, sampling, device state ---- */

static void *connect_main(void *arg)
{
    ConnectedCb cb;
    sleep_until(now() + 1.0);
    LOCK; cb = (intptr_t)arg == g_conn_gen ? g_conn_cb : NULL; UNLOCK;
    if (cb) cb(1);
    return NULL;
}

BOOL8 BPAInit(ConnectedCb cb)
{
    int gen;
    LOCK; g_conn_cb = cb; gen = ++g_conn_gen; UNLOCK;
    return spawn(connect_main, (void *)(intptr_t)gen);
}

BOOL8 BPAStopTest(void)
{
    LOCK; g_run++; g_active = 0; release(); UNLOCK;
    return 1;
}

BOOL8 BPAStopSampling(void)
{
    LOCK; g_samp_gen++; g_samp_cb = NULL; UNLOCK;
    return 1;
}

void BPAFree(void)
{
    BPAStopTest();
    BPAStopSampling();
    LOCK; g_conn_gen++; g_conn_cb = NULL; UNLOCK;
}

static void *sample_main(void *arg)
{
    double next = now(), p;
    SamplingCb cb;
    for (;;) {
        LOCK; cb = (intptr_t)arg == g_samp_gen ? g_samp_cb : NULL; p = conv(cur_p(), g_pu, g_unit); UNLOCK;
        if (!cb) return NULL;
        cb(p);
        if ((next += DT) < now() - 1.0)        /* paced on the clock: 200 samples a second */
            next = now();
        sleep_until(next);
    }
}

BOOL8 BPAStartSampling(SamplingCb cb)
{
    int gen;
    if (!cb) return 0;
    LOCK; g_samp_cb = cb; gen = ++g_samp_gen; UNLOCK;
    return spawn(sample_main, (void *)(intptr_t)gen);
}

BOOL8 BPASetPressureUnit(int32_t unit)
{
    if (unit != 0 && unit != 1) return 0;
    LOCK; g_unit = unit; UNLOCK;
    return 1;
}

int32_t BPAGetPressureUnit(void) { return g_unit; }

BOOL8 BPAEnableAirPort(int32_t port, int32_t on)
{
    if (port < 0 || port > 7) return 0;
    LOCK; g_port_set[port] = on != 0; UNLOCK;
    return 1;
}

BOOL8 BPAUpdateAirPort(void)
{
    LOCK; memcpy(g_port, g_port_set, sizeof g_port); UNLOCK;
    return 1;
}

BOOL8 BPAGetAirPortStatus(int32_t *port1, int32_t *port2)
{
    if (!port1 || !port2) return 0;
    LOCK; *port1 = g_port[0]; *port2 = g_port[1]; UNLOCK;
    return 1;
}

BOOL8 BPASwitchToAdultMode(int32_t enable)
{
    LOCK; g_adult = enable != 0; UNLOCK;
    return 1;
}

BOOL8 BPASwitchTo500mlMode(int32_t enable)
{
    LOCK; g_500ml = enable != 0; UNLOCK;
    return 1;
}

BOOL8 BPAIs500mlMode(void) { return g_500ml != 0; }

BOOL8 BPAGetLeakageCalibrationRate(double *rate)
{
    if (!rate) return 0;
    LOCK; *rate = g_cal * kf(g_unit); UNLOCK;
    return 1;
}

/* ---- tests (each copies its inputs, returns at once and runs on its own thread) ---- */

BOOL8 BPARunBPTest(const void *env, BPCb cb)
{
    BPEnvelope e = { { 0 } };
    const BPCommon *h = &e.Header;
    Job *j;
    if (!env) return 0;
    memcpy(&e, env, ((const BPCommon *)env)->MethodType == 1 ? sizeof(BPEnvelope) : sizeof(BPCommon));
    if (h->Systolic <= h->Diastolic || h->HeartRate == 0 || !(j = job_new(J_BP, (Fn)cb, -1))) return 0;
    monitor(j, h->Systolic + h->EnvelopSystolic, h->Diastolic + h->EnvelopDiastolic, h->HeartRate,
            h->PulseVolume, h->MethodType == 1 ? &e : NULL);
    return job_start(j);
}

BOOL8 BPARunStaticPressureEx(const double *pressure, const unsigned char *check, int32_t size, int32_t time,
                             StaticCb cb, int32_t inflation)
{
    Job *j;
    (void)inflation;                            /* a direction hint; the ramp finds its own way */
    if (!pressure || !check || size <= 0 || !(j = job_new(J_STATIC, (Fn)cb, -1))) return 0;
    j->v = malloc(size * sizeof(double)); j->chk = malloc(size);
    if (!j->v || !j->chk) {
        job_free(j);
        return 0;
    }
    memcpy(j->v, pressure, size * sizeof(double)); memcpy(j->chk, check, size);
    j->n = size; j->time = time;
    monitor_default(j);
    return job_start(j);
}

BOOL8 BPARunLeakageTest(double pressure, int32_t time, double calibrationRate, LeakCb cb)
{
    Job *j;
    if (time < 1 || !(j = job_new(J_LEAK, (Fn)cb, -1))) return 0;
    j->target = pressure; j->time = time; j->cal = calibrationRate;
    return job_start(j);
}

BOOL8 BPARunLeakageCalibration(double pressure, LeakCb cb)
{
    Job *j = job_new(J_CAL, (Fn)cb, -1);
    if (!j) return 0;
    j->target = pressure; j->time = CAL_TIME;
    return job_start(j);
}

BOOL8 BPARunOverpressureTest(int32_t inflation, double pressure, double threshold1, double threshold2, OverCb cb)
{
    Job *j = job_new(J_OVER, (Fn)cb, -1);
    if (!j) return 0;
    j->infl = inflation != 0; j->target = pressure; j->th1 = threshold1; j->th2 = threshold2;
    monitor_default(j);
    return job_start(j);
}

BOOL8 BPARunPlayDataPP(int32_t unit, const float *pt, uint32_t ptLen, const float *pp, const float *pa,
                       uint32_t ppLen, const int32_t *valleys, const int32_t *peaks, uint32_t nValleys,
                       const PPParams *prm, PlayCb cb)
{
    uint32_t i, c = 0, np;
    double mpt = 0, mpp = 0, b;
    Job *j;
    if (!pt || !pp || !pa || !valleys || !peaks || !prm || !ptLen || !ppLen || nValleys < 2
        || (unit != 0 && unit != 1) || !(j = job_new(J_PLAY, (Fn)cb, unit)))
        return 0;
    np = ppLen < nValleys - 1 ? ppLen : nValleys - 1;
    j->fs = 200;        /* playback rate from the heart rate and the valley spacing */
    if (prm->HeartRate && valleys[nValleys - 1] > valleys[0])
        j->fs = prm->HeartRate * (double)(valleys[nValleys - 1] - valleys[0]) / (nValleys - 1) / 60;
    for (i = 0; i < ptLen; i++) mpt += pt[i] / (double)ptLen;
    for (i = 0; i < np; i++) mpp += pp[i] / (double)np;
    if (!(j->v = malloc(ptLen * sizeof(double)))) {
        job_free(j);
        return 0;
    }
    for (i = 0; i < ptLen; i++) {       /* baseline: PP between the peaks, flat at the ends */
        while (c + 2 < np && peaks[c + 1] <= (int32_t)i) c++;
        if (np < 2 || (int32_t)i <= peaks[c]) b = pp[c];
        else if ((int32_t)i >= peaks[c + 1]) b = pp[c + 1];
        else b = pp[c] + (pp[c + 1] - pp[c]) * ((int32_t)i - peaks[c]) / (double)(peaks[c + 1] - peaks[c]);
        j->v[i] = mpt > mpp / 2 ? pt[i] : b + pt[i];   /* a PT far above zero is already absolute */
    }
    j->n = ptLen;
    return job_start(j);
}

/* ---- auto-sequence storage (the device runs the list itself; callbacks are not kept) ---- */

BOOL8 BPAMaxNumberAutoSequence(int32_t max)
{
    int i;
    if (max < 0 || max > MAXSEQ) return 0;
    LOCK;
    for (i = 0; i < MAXSEQ; i++) {
        free(g_seq[i].p); free(g_seq[i].chk);
    }
    memset(g_seq, 0, sizeof g_seq); g_nseq = max;
    UNLOCK;
    return 1;
}

static Seq *seq_slot(int order, int type, int port1, int port2)   /* lock held */
{
    Seq *s;
    if (order < 0 || order >= g_nseq) return NULL;
    s = &g_seq[order];
    free(s->p); free(s->chk);
    memset(s, 0, sizeof *s);
    s->type = type; s->port1 = port1 != 0; s->port2 = port2 != 0;
    return s;
}

BOOL8 BPASaveStaticPressureAutoSequence(const double *pressure, const unsigned char *check, int32_t size,
                                        int32_t time, int32_t inflation, int32_t port1, int32_t port2,
                                        int32_t order, StaticCb cb)
{
    double *p;
    unsigned char *c;
    Seq *s = NULL;
    if (!pressure || !check || size <= 0) return 0;
    p = malloc(size * sizeof(double)); c = malloc(size);
    if (p && c) {
        memcpy(p, pressure, size * sizeof(double)); memcpy(c, check, size);
        LOCK;
        if ((s = seq_slot(order, 0, port1, port2))) {
            s->p = p; s->chk = c; s->size = size; s->time = time; s->infl = inflation != 0;
        }
        UNLOCK;
    }
    if (!s) {
        free(p); free(c);
    }
    return s != NULL;
}

BOOL8 BPASaveBPAutoSequenceTest(const BPCommon *env, int32_t port1, int32_t port2, int32_t order, BPCb cb)
{
    Seq *s;
    if (!env) return 0;
    LOCK;
    if ((s = seq_slot(order, 1, port1, port2))) s->bp = *env;
    UNLOCK;
    return s != NULL;
}

BOOL8 BPASaveLeakageAutoSequenceTest(double pressure, int32_t time, double calibrationRate, int32_t port1,
                                     int32_t port2, int32_t order, LeakCb cb)
{
    Seq *s;
    LOCK;
    if ((s = seq_slot(order, 2, port1, port2))) {
        s->v[0] = pressure; s->v[1] = calibrationRate; s->time = time;
    }
    UNLOCK;
    return s != NULL;
}

BOOL8 BPASaveOverpressureAutoSequenceTest(int32_t inflation, double pressure, double threshold1, double threshold2,
                                          int32_t port1, int32_t port2, int32_t order, OverCb cb)
{
    Seq *s;
    LOCK;
    if ((s = seq_slot(order, 3, port1, port2))) {
        s->infl = inflation != 0; s->v[0] = pressure; s->v[1] = threshold1; s->v[2] = threshold2;
    }
    UNLOCK;
    return s != NULL;
}

BOOL8 BPASwitchDeviceMainMode(void)
{
    LOCK; g_main_mode = !g_main_mode; UNLOCK;
    return 1;
}

/* ---- envelope ---- */

BOOL8 BPAGetEnvelopeRawData(const BPEnvelope *e, double *x, double *y, int32_t length, int32_t unit)
{
    double px[8], py[8], step;
    int i;
    if (!e || !x || !y || length <= 0) return 0;
    step = (unit < 0 ? BPAGetPressureUnit() : unit) ? 0.1 : 1.0;
    env_points(e, px, py);
    for (i = 0; i < length; i++) {
        x[i] = i * step; y[i] = interp(px, py, 8, x[i]);
    }
    return 1;
}

BOOL8 BPASetEnvelopeRawData(const BPEnvelope *e, const double *x, const double *y, int32_t length)
{
    double *tx, *ty;
    if (!e || !x || !y || length <= 0 || length > MAXTAB) return 0;
    tx = malloc(length * sizeof(double)); ty = malloc(length * sizeof(double));
    if (!tx || !ty) {
        free(tx); free(ty);
        return 0;
    }
    memcpy(tx, x, length * sizeof(double)); memcpy(ty, y, length * sizeof(double));
    LOCK;
    free(g_tx); free(g_ty);
    g_tx = tx; g_ty = ty; g_tn = length; g_tu = g_unit;
    g_tenv = *e;
    UNLOCK;
    return 1;
}

/* ---- play-data conversion ---- */

/* Pressure where the pulse amplitude, walking from pulse m in direction dir, falls to level. */
static float cross(const float *pp, const float *pa, int n, int m, int dir, float level)
{
    int i;
    float d;
    for (i = m + dir; i >= 0 && i < n; i += dir) {
        if (pa[i] <= level) {
            d = pa[i - dir] - pa[i];
            return pp[i - dir] + (d > 0 ? (pa[i - dir] - level) / d : 0) * (pp[i] - pp[i - dir]);
        }
    }
    return pp[i - dir];
}

/* Heart rate, direction, slope and the oscillometric SYS/MAP/DIA of nv - 1 pulses. */
static void fill_prm(PPParams *p, const float *pp, const float *pa, const int32_t *pk, const int32_t *v,
                     int nv, double fs, uint32_t hr)
{
    int i, m = 0, np = nv - 1, dir = pp[np - 1] > pp[0] ? 1 : -1;
    double span = v[nv - 1] - v[0], dt = fs > 0 ? (pk[np - 1] - pk[0]) / fs : 0;
    for (i = 1; i < np; i++)
        if (pa[i] > pa[m]) m = i;
    p->ValleyIndexLength = nv;
    p->HeartRate = fs > 0 && span > 0 ? (uint32_t)lround(60 * fs * np / span) : hr;
    p->UpDown = pp[np - 1] < pp[0] ? 0 : 1;
    p->Slope = dt > 0 ? fabs(pp[np - 1] - pp[0]) / dt : 0;
    p->Compensate_zero_pressure = 0; p->Compensate_amplitude = 1; p->MeanArterialPressure = pp[m];
    p->Systolic = cross(pp, pa, np, m, dir, 0.5f * pa[m]);
    p->Diastolic = cross(pp, pa, np, m, -dir, 0.75f * pa[m]);
}

/* Splits data[a, b) into baseline and oscillation, finds the beats and their amplitudes. */
static int32_t convert(uint32_t hr, uint32_t fs, uint32_t n, const float *d, double pv, uint32_t a, uint32_t b,
                       float **PT, float **PPp, float **PPa, int32_t **val, int32_t **pk, PPParams *prm,
                       float **oPT, float **oPP)
{
    int m = (int)b - (int)a, P, i, w, x, lo, hi, nv = 0, np;
    double *sum = NULL, *base = NULL;
    float *pt = NULL, *opt = NULL, *ppp = NULL, *ppa = NULL, *opp = NULL;
    int32_t *v = NULL, *k = NULL;
    *PT = *PPp = *PPa = *oPT = *oPP = NULL;
    *val = *pk = NULL;
    if (!d || !fs || n < 2 * fs || a >= b || b > n)
        return 3;       /* InvalidArgument */
    P = (int)lround(fs * 60.0 / (hr ? hr : 75));       /* samples per beat */
    P = P < 2 ? 2 : P;
    sum = malloc((m + 1) * sizeof *sum); base = malloc(m * sizeof *base);
    pt = malloc(m * sizeof *pt); opt = malloc(m * sizeof *opt); v = malloc((m / P + 2) * sizeof *v);
    if (!sum || !base || !pt || !opt || !v) goto fail;
    for (sum[0] = 0, i = 0; i < m; i++) sum[i + 1] = sum[i] + d[a + i];
    for (i = 0; i < m; i++) {           /* baseline: moving average over one beat */
        lo = i - P / 2 < 0 ? 0 : i - P / 2;
        hi = i + P / 2 + 1 > m ? m : i + P / 2 + 1;
        base[i] = (sum[hi] - sum[lo]) / (hi - lo);
        opt[i] = d[a + i];
        pt[i] = (float)(opt[i] - base[i]);
    }
    for (w = 0; w < m; w += P) {        /* one valley per beat window, at least half a beat apart */
        for (x = w, i = w; i < w + P && i < m; i++)
            if (pt[i] < pt[x]) x = i;
        if (nv && x - v[nv - 1] < P / 2) {
            if (pt[x] < pt[v[nv - 1]]) v[nv - 1] = x;
        } else {
            v[nv++] = x;
        }
    }
    if (nv < 3) goto fail;
    np = nv - 1;
    k = malloc(np * sizeof *k); ppp = malloc(np * sizeof *ppp);
    ppa = malloc(np * sizeof *ppa); opp = malloc(np * sizeof *opp);
    if (!k || !ppp || !ppa || !opp) goto fail;
    for (i = 0; i < np; i++) {          /* peak between two valleys; amplitude over their mean */
        for (k[i] = v[i], x = v[i]; x <= v[i + 1]; x++)
            if (pt[x] > pt[k[i]]) k[i] = x;
        ppp[i] = (float)base[k[i]]; ppa[i] = opp[i] = pt[k[i]] - (pt[v[i]] + pt[v[i + 1]]) / 2;
    }
    prm->TotalPoints = m; prm->PulseVolume = (float)pv;
    fill_prm(prm, ppp, ppa, k, v, nv, fs, hr);
    free(sum); free(base);
    *PT = pt; *oPT = opt; *PPp = ppp; *PPa = ppa; *oPP = opp; *val = v; *pk = k;
    return 0;
fail:
    free(sum); free(base); free(pt); free(opt); free(v); free(k); free(ppp); free(ppa); free(opp);
    return 4;           /* ConvertFail */
}

int32_t BPAConvertPlayDataDataAuto(uint32_t hr, uint32_t fs, uint32_t n, int32_t unit, const float *data, double pv,
                                   float **PT, float **PPp, float **PPa, int32_t **valleys, int32_t **peaks,
                                   PPParams *prm, float **oriPT, float **oriPP, int32_t *cutStart, int32_t *cutEnd,
                                   int32_t *detectType, int32_t *rangeStart, int32_t *bigPeakEndOffset)
{
    uint32_t i, g = 0, b = 0;
    int32_t r;
    (void)unit;         /* the outputs stay in the unit of the data */
    for (i = 0; data && i < n; i++)
        if (data[i] > data[g]) g = i;
    for (i = 0; data && i < n; i++)     /* cut: 0.5 s after the maximum to the last sample > 10% */
        if (data[i] > 0.1f * data[g]) b = i + 1;
    *cutStart = *rangeStart = g + fs / 2; *cutEnd = b; *bigPeakEndOffset = 0;
    r = convert(hr, fs, n, data, pv, g + fs / 2, b, PT, PPp, PPa, valleys, peaks, prm, oriPT, oriPP);
    *detectType = r ? 0 : prm->UpDown;
    return r;
}

int32_t BPAConvertPlayDataData(uint32_t hr, uint32_t fs, uint32_t n, int32_t unit, const float *data, double pv,
                               uint32_t start, uint32_t end, float **PT, float **PPp, float **PPa,
                               int32_t **valleys, int32_t **peaks, PPParams *prm, float **oriPT, float **oriPP,
                               int32_t *cutStart, int32_t *cutEnd)
{
    uint32_t b = end < n ? end : n;
    (void)unit;
    *cutStart = start; *cutEnd = b;
    return convert(hr, fs, n, data, pv, start, b, PT, PPp, PPa, valleys, peaks, prm, oriPT, oriPP);
}

/* Beats from a given PT/PP pair: PP length + 1 boundaries. The arrays are always allocated. */
int32_t BPAConvertByPPPTPlayDataData(uint32_t hr, uint32_t fs, uint32_t ptLen, const float *pt, uint32_t ppLen,
                                     const float *pp, float **PPa, int32_t **valleys, int32_t **peaks, PPParams *prm)
{
    int bad = !pt || !pp || !ptLen || !ppLen;
    uint32_t nv = bad ? 1 : ppLen + 1, j;
    double seg = bad ? 0 : (double)ptLen / ppLen;
    float *a = calloc(bad ? 1 : ppLen, sizeof *a);
    int32_t *v = calloc(nv, sizeof *v), *k = calloc(bad ? 1 : ppLen, sizeof *k);
    long c, x, lo, hi, last = (long)ptLen - 1;
    *PPa = a; *valleys = v; *peaks = k;
    prm->ValleyIndexLength = 1;
    if (bad || !a || !v || !k) return 3;
    for (j = 0; j < nv; j++) {          /* even splits, each moved to the local minimum */
        c = lround(j * seg); lo = lround(j * seg - seg / 4); hi = lround(j * seg + seg / 4);
        c = c > last ? last : c;
        lo = lo < 0 ? 0 : lo;
        hi = hi > last ? last : hi;
        for (v[j] = c, x = lo; x <= hi; x++)
            if (pt[x] < pt[v[j]]) v[j] = x;
    }
    for (j = 0; j < ppLen; j++) {
        for (k[j] = v[j], x = v[j]; x <= v[j + 1]; x++)
            if (pt[x] > pt[k[j]]) k[j] = x;
        a[j] = pt[k[j]] - (pt[v[j]] + pt[v[j + 1]]) / 2;
    }
    prm->TotalPoints = ptLen;
    fill_prm(prm, pp, a, k, v, nv, fs, hr);
    return 0;
}

void BPAFreeArray(void *array) { free(array); }

/* ---- licence and trial: always refused ---- */

BOOL8 BPACheckLicence(int32_t feature) { return 0; }

BOOL8 BPAWriteLicenseKey(const unsigned char *data, int32_t size) { return 0; }

/* INT32_MAX - 1: at or above any trial maximum, so the trial stays off; the caller's +1 still fits. */
int32_t BPAGetPlayDataTrialTimes(void) { return 2147483646; }

BOOL8 BPASetPlayDataTrialTimes(int32_t times) { return 0; }

const char *BPAGetDeviceID(void) { return "BPA700-SIM-0000-0001"; }
